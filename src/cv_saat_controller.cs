/*
 * Passes UI button presses to a saat_ctrl: open calls saat.open and swaps panel_enter for
 * panel_work, four methods turn the hour or minute right or left, and exit calls saat.close.
 */
using UnityEngine;

public class cv_saat_controller : MonoBehaviour
{
    public saat_ctrl saat;
    public GameObject panel_enter;
    public GameObject panel_work;

    // Use this for initialization
    void Start()
    {

    }

    public void open()
    {
        saat.open();
        panel_enter.SetActive(false);
        panel_work.SetActive(true);
    }
    public void tr_right_hour()
    {
        saat.turn_right_hour();
    }
    public void tr_left_hour()
    {
        saat.turn_left_hour();
    }
    public void tr_right_minutes()
    {
        saat.turn_right_min();
    }
    public void tr_left_minutes()
    {
        saat.turn_left_min();
    }
    public void exit()
    {
        saat.close();
    }
}
