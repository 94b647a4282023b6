using UnityEngine;

/// <summary>
/// Animation event relays to boxer_ctrl; the clips call these method names.
/// </summary>
public class boxer_anim_handler : MonoBehaviour
{
    public boxer_ctrl player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void p_on() {
        player.p_on();
    }
    public void p_off() {
        player.p_off();
    }
    public void d_on() {
        player.d_on();
    }
    public void d_off() {
        player.d_off();
    }
}
