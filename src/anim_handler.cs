/*
 * Forwards p_on, p_off, d_on and d_off to the same methods on player, and set_box to ai_kiomarth,
 * so calls made on this object reach those components.
 */
using UnityEngine;

public class anim_handler : MonoBehaviour
{
    public tps_fight player;
    public ai_patrol ai_kiomarth;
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
    public void set_box() {
            ai_kiomarth.set_box();
    }
}
