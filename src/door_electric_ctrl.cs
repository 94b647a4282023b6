/*
 * Plays a camera cutscene. cam_active hides the action panel, sets iseecutsce and switches from
 * cam_main to cam_door; cam_diactive reverses those steps and then destroys cam_door.
 */
using UnityEngine;

public class door_electric_ctrl : MonoBehaviour
{
    public GameObject cam_door;
    public GameObject cam_main;
    public charcontroller player;

    public uictrl ui_main;
    // Use this for initialization
    void Start()
    {

    }

    public void cam_active()
    {
        ui_main.close_panel_action();
        player.iseecutsce = true;
        cam_door.SetActive(true);
        cam_main.SetActive(false);
    }
    public void cam_diactive()
    {

        ui_main.open_panel_action();
        player.iseecutsce = false;
        cam_main.SetActive(true);
        cam_door.SetActive(false);
        Destroy(cam_door);
    }
}
