/*
 * Moves a joystick-driven character with a Rigidbody on each physics step. It turns the character
 * toward the stick direction relative to the main camera and feeds a damped speed value to the
 * animator. run and crouch toggle states; crouching cancels a run, and releasing the stick ends
 * one. Movement is skipped while iseecutescne or dead is set, and dead also eases the speed
 * parameter toward zero.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

using BeautifyEffect;

public class kiomarth_controller : MonoBehaviour
{
    public cv_kiomarth ui;
    public kiomarth_controller player;

    public GameObject player_pointlight;

    public float speed_crouch;
    public float speed_run;

    public bool is_runing;
    public bool is_crouching;
    public bool iseecutescne;
    public bool dead;

    public float move_speed = 3f;
    public float speed_normal = 3f;
    public float rotate_speed = 3f;

    public Vector3 direction;

    public Rigidbody rb;

    public VirtualJoystick joystick;

    public float a;
    public float b = 0.1f;

    public Animator anim;

    public SkinnedMeshRenderer cloth;

    public Material dif_mat;
    public Material yellow_mat;


    public Beautify beauty;
    public PostProcessingBehaviour post;
    public FastMobileBloom bloom;

    /// <summary>
    /// ui is resolved before joystick because the joystick fallback is read from ui.joy1.
    /// </summary>
    private void Awake()
    {
        if (ui == null)
        {
            ui = FindObjectOfType<cv_kiomarth>();
        }
        if (joystick == null)
        {
            joystick = ui.joy1;
        }

        if (player == null)
        {
            player = FindObjectOfType<kiomarth_controller>();
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        if (rb == null)
        {
            rb = GetComponent<Rigidbody>();
        }
    }

    void FixedUpdate()
    {
        movement();
    }

    public void movement()
    {
        if (!iseecutescne) {
            if (!dead)
            {
                float Horizontal = joystick.Horizontal();
                float Vertical = joystick.Vertical();

                Vector2 input = new Vector2(joystick.Horizontal(), joystick.Vertical());
                Vector2 inputDir = input.normalized;

                direction = new Vector3(Horizontal, 0, Vertical);

                Vector3 v = new Vector3(0, 0, 0);

                // This is true with the stick let go. While is_runing is set, run() toggles it
                // off, so running ends when the player stops moving.
                if (Vector3.Distance(direction, v) == 0)
                {
                    if (is_runing)
                    {
                        run();
                    }
                }

                if (direction != Vector3.zero)
                {
                    // The stick angle is measured from forward (atan2 of x over y) in degrees,
                    // plus the camera's yaw. For example, stick (1,0) with the camera at yaw 90
                    // gives 90 + 90 = 180. SmoothDampAngle eases toward it, keeping velocity in a
                    // and using b as the smoothing time.
                    float t = Mathf.Atan2(inputDir.x, inputDir.y) * Mathf.Rad2Deg + Camera.main.transform.eulerAngles.y;
                    transform.eulerAngles = Vector3.up * Mathf.SmoothDampAngle(transform.eulerAngles.y, t, ref a, b);


                    float m = inputDir.magnitude;
                    // inputDir is normalized, so m is 1 whenever the stick is off centre and 0
                    // when it is released. The animator damps toward that value over 0.1 s.
                    anim.SetFloat("speed", m, 0.1f, Time.deltaTime);

                }
                else
                {
                    float m = inputDir.magnitude;
                    anim.SetFloat("speed", m, 0.1f, Time.deltaTime);
                }



                // The speed is chosen on every step, so changes to speed_crouch or speed_normal
                // apply immediately.
                if (is_crouching)
                {
                    move_speed = speed_crouch;
                }
                if (!is_crouching)
                {
                    move_speed = speed_normal;
                }

                // direction holds the raw stick values, so a half push moves at half speed. It is
                // turned into camera space, then scaled by move_speed and Time.deltaTime, which
                // gives the fixed step inside FixedUpdate.
                rb.MovePosition(transform.position + Camera.main.transform.TransformDirection(direction) * Time.deltaTime * move_speed);
            }
        }

        if (dead)
        {
            anim.SetFloat("speed", 0f, 0.1f, Time.deltaTime);
        }

    }

    public void run()
    {

        if (is_runing)
        {
            is_runing = false;
            anim.SetBool("run", false);
        }
        else
        {
            is_runing = true;
            anim.SetBool("run", true);
        }
    }

    /// <summary>
    /// Running is switched off before the crouch toggle, so the two are never on together. Leaving
    /// a crouch does not resume running.
    /// </summary>
    public void crouch()
    {

        if (is_runing)
        {
            run();
        }

        if (is_crouching)
        {
            is_crouching = false;
            anim.SetBool("crouch", false);
        }
        else
        {
            is_crouching = true;
            anim.SetBool("crouch", true);
        }
    }

    public void change_cloth()
    {
        cloth.material = yellow_mat;
    }

}
