/*
 * Parameterless relay methods that drive a tps_swat_controller: dropping smoke, showing or hiding
 * gun_base, and setting or clearing its farman and iseecutsce flags in on/off pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class fps_swat_anim_ctrl : MonoBehaviour
{

    public tps_swat_controller player;

    public void smoke()
    {
        player.drop_smoke();
    }

    public void gun_off()
    {
        player.gun_base.SetActive(false);
    }

    public void gun_on()
    {
        player.gun_base.SetActive(true);
    }


    public void in_use()
    {
        player.farman = true;
    }


    public void out_use()
    {
        player.farman = false;
    }




    /// <summary>
    /// iseecutsce stays true until dastband_end runs, so the two calls come as a pair.
    /// </summary>
    public void dastband_start()
    {
        player.iseecutsce = true;
    }


    public void dastband_end()
    {
        player.iseecutsce = false;
    }
}
