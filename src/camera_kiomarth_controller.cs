/*
 * Orbits a camera rig around a follow target from touch-drag input. Each frame, Update reads the
 * speed slider and the drag delta, then accumulates pitch and yaw. It applies them as base_rote's
 * rotation and moves base_rote to the follow target. Awake has to resolve ui before joystick,
 * because the touch field is read from ui.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class camera_kiomarth_controller : MonoBehaviour
{
    public cv_kiomarth ui;
    public GameObject camera_follow_obj;
    Vector3 follow_pos;
    public GameObject cam_obj;
    public GameObject player_obj;
    public float cam_dist_x_to_player;
    public float cam_dist_y_to_player;
    public float cam_dist_z_to_player;
    public float mouse_x;
    public float mouse_y;
    public float final_input_x;
    public float final_input_y;
    public float smooth_x;
    public float smooth_y;
    public float rot_x;
    public float rot_y;
    public VirtualJoystick joystick1;
    public FixedTouchField joystick;
    public float camera_move_speed = 120.0f;
    public float cam_angle = 80.0f;
    public float input_intensity = 120.0f;
    public GameObject base_rote;
    void Awake()
    {
        if (ui == null)
        {
            ui = FindObjectOfType<cv_kiomarth>();

        }
        if (joystick == null)
        {
            joystick = ui.touch_field;
        }
    }

    void Start()
    {
        // Seeds yaw from the rig's starting heading, so the first Update doesn't snap it to zero.
        rot_y = base_rote.transform.eulerAngles.y;

    }

    void Update()
    {
        input_intensity = ui.sld_speed_cam.value;
        float click_ract_x = 0;
        float click_ract_y = 0;

                // The axes are swapped: vertical drag drives pitch (inverted) and horizontal drag
                // drives yaw.
                mouse_x = joystick.TouchDist.y * -1;
                mouse_y = joystick.TouchDist.x;
         
        
        final_input_x = mouse_x + click_ract_x;
        final_input_y = mouse_y + click_ract_y;
        rot_x += final_input_x * input_intensity * Time.deltaTime;
        // Only pitch is clamped; with cam_angle 80, rot_x stays within -80..80 while yaw grows
        // freely.
        rot_x = Mathf.Clamp(rot_x, -cam_angle, cam_angle);
        rot_y += final_input_y * input_intensity * Time.deltaTime;
        Quaternion localRotate = Quaternion.Euler(rot_x, rot_y, 0);
        base_rote.transform.rotation = localRotate;
        base_rote.transform.position = camera_follow_obj.transform.position;



    }
}
