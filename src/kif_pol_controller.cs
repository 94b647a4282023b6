/*
 * Switches between three panels for one interaction. open_panel_sandogh shows panel_kif, sets
 * player.iseecutsce and closes the action panel. open_panel_kelid swaps to panel_kaghaz.
 * close_panel_sandogh restores the enter panel and player control and is the only place
 * lvl3_kifpool is saved. player must be set by kif_pol_activator first.
 */
using UnityEngine;


public class kif_pol_controller : MonoBehaviour
{
   public GameObject panel_enter;
    public GameObject panel_kif;
    public GameObject panel_kaghaz;

    public charcontroller player;

    public AudioSource src;
    public AudioClip snd;

    public void open_panel_sandogh()
    {
        player.iseecutsce = true;
        player.ui.close_panel_action();
        panel_enter.SetActive(false);
        panel_kif.SetActive(true);
        panel_kaghaz.SetActive(false);
        src.clip = snd;
        src.Play();

    }
    public void close_panel_sandogh()
    {
        player.iseecutsce = false;
        player.ui.open_panel_action();
        panel_enter.SetActive(true);
        panel_kif.SetActive(false);
        panel_kaghaz.SetActive(false);

        PlayerPrefs.SetInt("lvl3_kifpool", 1);
        PlayerPrefs.Save();
    }

    public void open_panel_kelid()
    {
        panel_enter.SetActive(false);
        panel_kif.SetActive(false);
        panel_kaghaz.SetActive(true);
        src.clip = snd;
        src.Play();

    }

}
