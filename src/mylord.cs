using UnityEngine;

/// <summary>
/// Sends an animation hit event to the player or the boxer, depending on pl.
/// </summary>
public class mylord : MonoBehaviour
{
    [SerializeField]public boxer_ctrl boxer;
    public tps_fight player;
    public bool pl;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void hit()
    {
        if (pl)
        {
            player.hit();
        }
        else
        {
            boxer.hit();

        }

    }


}
