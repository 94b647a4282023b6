/*
 * Hands the view to this object for a cutscene. Start fills missing references from the main
 * camera and the "ui" and "Player" tags, then turns off the player's camera. end restores the main
 * camera, the UI and player control, then destroys this object.
 */
using UnityEngine;

public class camera_door_open_ctrl : MonoBehaviour
{
    public GameObject cam_main;
    public uictrl ui_main;
    public charcontroller player;
    // Start is called before the first frame update
    void Start()
    {
        if (cam_main == null) cam_main = Camera.main.gameObject;
        if (ui_main == null) ui_main = GameObject.FindGameObjectWithTag("ui").GetComponent<uictrl>();
        if (player == null) player = GameObject.FindGameObjectWithTag("Player").GetComponent<charcontroller>();
        player.cam.SetActive(false);
    }

    public void end() {
        ui_main.open_panel_action();
        cam_main.SetActive(true);
        player.iseecutsce = false;
        player.changecamera_pos_normal();
        Destroy(this.gameObject);
    }
}
