/*
 * Drives a touch-controlled third-person player in Unity. FixedUpdate turns a virtual joystick and
 * a touch field into Rigidbody movement, body yaw and camera-pivot pitch, while Update feeds the
 * animator, runs an idle rest timer, steers the aiming model and crosshair, and drains or refills
 * the glass charge. Drawing, aiming, running, shooting, reloading, kicking and jumping share one
 * set of flags (get_gun, aim, switch_wp, is_runing, is_shooting, shoot_timer, is_reloading,
 * is_kicking, jumping) that every entry point checks, and run(), aiming() and get_weapons() toggle
 * these flags and call one another to leave one mode before entering the next. Health falls in
 * mineshealth, regrows after a delay, tints a UI image by the share lost, and ends in die(). A
 * search every second picks the nearest valid target for the kick button.
 */
using BeautifyEffect;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs a Rigidbody on the same object. Start reads several of its UI references from the uictrl
/// instance.
/// </summary>
public class charcontroller : MonoBehaviour
{
    public uictrl ui;
    public GameObject head;
    public GameObject cube;
    public GameObject player_pointlight;
    [Range(-18, 18)]
    public float angle;
    /// <summary>
    /// Overwritten on every movement step with speed_run or speed_normall, so an Inspector value
    /// here does not last.
    /// </summary>
    public float speed = 4;
    public float speed_normall = 4;
    public float speed_run = 6;
    /// <summary>
    /// Scales vertical touch drag into the model's pitch while aiming (see Update).
    /// </summary>
    public float angle_rot_speed = 1;
    public GameObject model;
    public bool jumping;
    public GameObject base_cam;
    /// <summary>
    /// Indexed by nm_cam, which cycles 0, 1, 2, so at least three entries are needed. Entry 0's
    /// rotation is also the fixed camera rotation used whenever aiming starts.
    /// </summary>
    public Transform[] cam_poses;
    public Transform targetcam, poscamwalk, poscamaim, poscamjump_right;
    public GameObject cam;
    public Camera mycam;
    /// <summary>
    /// Saved under the PlayerPrefs key "nmswitchcam" so the chosen camera survives restarts.
    /// </summary>
    public int nm_cam;
    /// <summary>
    /// Multiplies touch drag into the degrees per second used for body yaw and camera-pivot pitch.
    /// </summary>
    public float smooth;

    public IEnumerator courtin_cam_aim;
    /// <summary>
    /// Set true while chngpos_cam_to_aim is running and false when it ends.
    /// </summary>
    public bool cortin_aim_run;

    /// <summary>
    /// swich_weapon maps ak47 to nm_gun 1 and any other value to nm_gun 0, and nm_gun picks the
    /// shooting coroutine.
    /// </summary>
    public enum guns
    {
        defualt,
        ak47
    }
    /// <summary>
    /// Handle to the running rest_enum, kept so restingfnc can stop it before starting a fresh one.
    /// </summary>
    public IEnumerator resting;
    /// <summary>
    /// Both the "standing idle" flag and the rest_enum loop condition. Update clears it on any
    /// input.
    /// </summary>
    public bool stay;
    #region
    public float maxhealth = 1000;
    /// <summary>
    /// Starts at maxhealth in Start. mineshealth lowers it and inc_joon raises it 5 at a time.
    /// </summary>
    public float health;
    /// <summary>
    /// Kept so each new hit can stop the regeneration and restart its 5 second delay.
    /// </summary>
    public IEnumerator inc_joon_courtine;
    /// <summary>
    /// Set by check_injured. While true, aiming, shooting, resting and kicking are refused, and the
    /// kick button is hidden.
    /// </summary>
    public bool injured;


    public AudioSource src_dialuge;
    public AudioClip snd_hit;
    public AudioClip snd_kick;

    public guns used_gun;
    /// <summary>
    /// 0 for the default gun and 1 for the ak47. shooting() switches on it, and aiming() skips the
    /// put-away timer when it is 1.
    /// </summary>
    public int nm_gun = 0;

    /// <summary>
    /// get_gun means a weapon is drawn, aim means aiming. switch_wp is true while a grab or put
    /// animation plays, and most actions refuse to start then.
    /// </summary>
    public bool get_gun;
    public bool aim;
    public bool switch_wp;

    public GameObject tabar;

    [Header("****[defualt gun setting]****")]
    public GameObject gun_idle_defualt_model;
    public GameObject gun_defualt_war_model;
    public GameObject keshab_defualt_model;
    public GameObject kheshab_defualt_in_hand;
    public GameObject bullet_fire;
    public GameObject bullet_defualt;
    public GameObject pooke_prefab_defualt;
    public Transform japooke_defualt;

    public LineRenderer line;
    public Animator anim_gun_defualt;
    public ParticleSystem muzzzle_defualt;
    public AudioClip snd_gun;
    public AudioClip snd_gun_reload;
    /// <summary>
    /// Per gun, cr_ammo is the rounds in the magazine, kheshab_count is the magazine size and
    /// allammo is the reserve. Example: 10, 10 and 300 become 0, 10 and 300 after ten shots, then
    /// 10, 10 and 290 after a reload.
    /// </summary>
    public int cr_ammo_defualt = 10;
    public int kheshab_count_defualt = 10;
    public int allammo_defualt = 300;

    [Header("****[ak47 setting]****")]
    public GameObject gun_idle_ak47_model;
    public GameObject gun_ak47_war_model;
    public GameObject keshab_ak47_model;
    public GameObject kheshab_ak47_in_hand;
    public GameObject bullet_ak47;
    public GameObject pooke_prefab_ak47;
    public Transform japooke_ak47;

    public Animator anim_gun_ak47;
    public ParticleSystem muzzzle_ak47;
    public int cr_ammo_ak47;
    public int kheshab_count_ak47;
    public int allammo_ak47;
    /// <summary>
    /// Passed to sarbaz_ctrl.mineshealth for each ak47 hit in trace2.
    /// </summary>
    public int damage_ak47 = 20;
    public AudioClip snd_gun_ak47;
    public AudioClip snd_gun_ak47_reload;

    public GameObject stone_impact;

    public GameObject lazer;
    /// <summary>
    /// trace uses in_war_roh and normal_war to choose how a "zombie" hit deals damage. Both paths
    /// run if both are true.
    /// </summary>
    public bool in_war_roh;

    public bool normal_war = true;

    /// <summary>
    /// Handle to timer_weapon_left_enum. That coroutine puts the weapon away after
    /// timer_weapon_left idle seconds, so every path that keeps the weapon in use stops it first.
    /// </summary>
    IEnumerator timer_left;
    IEnumerator courtin_cam_walk, courtin_timer_hit;
    public float timer_weapon_left = 12;
    public bool is_shooting;
    public bool is_reloading;
    public bool is_runing;
    public bool is_kicking;
    /// <summary>
    /// Must be true for shooting() to start a firing loop. Both loops set it true again when they
    /// end.
    /// </summary>
    public bool can_shoot;
    /// <summary>
    /// True from a shot until its cooldown ends. It blocks new calls to shooting() and jump().
    /// </summary>
    public bool shoot_timer;
    public Transform pointshoot;
    public AudioSource sndmngregun;
    public GameObject crossair;
    RaycastHit hited;
    /// <summary>
    /// Read to choose between the aim-position and walk-position camera moves, and to block
    /// switch_camera.
    /// </summary>
    public bool in_wall;
    public Rigidbody rb;
    public Animator anim;
    public Transform chest, chest2;

    public Vector3 v1, v2;
    public VirtualJoystick joystick1;
    public VirtualJoystick joystick2;
    /// <summary>
    /// Snapped joystick axes written by FixedUpdate and zeroed by reset_for_cinematic. Update uses
    /// its own locals with the same names.
    /// </summary>
    float h, v;
    public chaporast rotecontroller;
    public GameObject gameover;
    public GameObject objpanel;
    public bool dead;
    public bool crouch;

    public Vector3 movement;
    public Rigidbody rig;
    /// <summary>
    /// Yaw rate in degrees per second built from horizontal touch drag. It is scaled by deltaTime
    /// before use.
    /// </summary>
    private Vector3 m_EulerAngleVelocity;
    /// <summary>
    /// While true, movement, running, jumping, resting and damage are refused. die() sets it.
    /// </summary>
    public bool iseecutsce;
    public bool locked;
    public UnityEngine.UI.Image joon;
    public GameObject explos;
    public GameObject hip;
    public GameObject[] listgun;
    public GameObject kick_btn;
    public GameObject zombi;
    public AudioSource walksrc;
    public AudioClip walksnd;
    public Beautify beauty;
    public PostProcessingBehaviour post;
    public FastMobileBloom bloom;
    /// <summary>
    /// While true, movement and animator input stop, both reload methods do nothing, and glass()
    /// fires no trigger.
    /// </summary>
    public bool act;
    /// <summary>
    /// While use_glass is true, glass_charge falls by step_charger per second; otherwise it rises
    /// back toward max_glass_charge. Example: a maximum of 100 and a step of 10 give 10 seconds of
    /// use from full.
    /// </summary>
    public bool use_glass;
    public float glass_charge;
    public float max_glass_charge;
    public float step_charger;
    public GameObject eynak_hand;
    public GameObject eynak_head;
    /// <summary>
    /// Enabled only while aiming. aiming() switches them on and off.
    /// </summary>
    public BoxCollider box_gun1, box_gun2;
    #endregion
    private void Start()
    {
        rb = GetComponent<Rigidbody>();

        // Puts the camera at the walk pose at once. set_dif_cam below then moves that pose to the
        // saved slot and eases the camera to it.
        cam.transform.position = poscamwalk.transform.position;


        // The UI object is looked up by the tag "ui" only when none was assigned. Every later line
        // in Start uses ui, so this lookup has to run first.
        if (ui == null)
        {
            ui = GameObject.FindGameObjectWithTag("ui").GetComponent<uictrl>();
        }
        joon = ui.joon;
        rotecontroller = ui.rotectrl;
        joystick1 = ui.joymovement;
        crossair = ui.cross;
        kick_btn = ui.btn_kick;
        health = maxhealth;

        // Called by name every second from now on. It refreshes zombi and the kick button.
        InvokeRepeating("findzombie_action", 0, 1);

        show_tabar();
        // Sets nm_gun from used_gun and shows that gun's ammo in the UI.
        swich_weapon();

        set_dif_cam();
    }
    /// <summary>
    /// Restores the saved camera slot. PlayerPrefs.GetInt returns 0 for a missing key, so the first
    /// run uses cam_poses[0]. Any saved value must be a valid index into cam_poses.
    /// </summary>
    public void set_dif_cam()
    {
        nm_cam = PlayerPrefs.GetInt("nmswitchcam");
        poscamwalk.transform.position = cam_poses[nm_cam].position;
        cam.transform.rotation = cam_poses[nm_cam].rotation;
        changecamera_pos_normal();
    }
    /// <summary>
    /// Zeroes stored stick input. run() is a toggle, so calling it while running stops the run, but
    /// only when run()'s own guards let it act.
    /// </summary>
    public void reset_for_cinematic()
    {
        h = 0;
        v = 0;
        if (is_runing) { run(); }
    }
    /// <summary>
    /// Movement and yaw go through the Rigidbody here so they stay in step with physics. Any of
    /// locked, iseecutsce, dead, is_kicking, jumping or act freezes both.
    /// </summary>
    private void FixedUpdate()
    {
        if (!locked)
        {
            if (!iseecutsce && !dead)
            {
                if (!is_kicking && !jumping && !act)
                {

                    h = joystick1.Horizontal();
                    v = joystick1.Vertical();
                    // Snapped to -1, 0 or 1, so a diagonal push becomes (1, 0, 1) before it is
                    // normalised below.
                    h = clamping(h);
                    v = clamping(v);
                    Vector3 movement1 = new Vector3(h, 0f, v);
                    Vector3 movementhit = new Vector3(0f, 0f, 0f);
                    // Any stick input gives a distance above zero. That cancels an active run, so
                    // touching the stick while running stops the run.
                    var distance1 = Vector3.Distance(movement1, movementhit);
                    if (distance1 > 0 && is_runing)
                    { run(); }
                    // While running, with the stick untouched, the character always moves straight
                    // forward at speed_run.
                    if (is_runing) { movement1 = new Vector3(0, 0, 1); speed = speed_run; } else { speed = speed_normall; }
                    // Example: (1, 0, 1) normalises to about (0.707, 0, 0.707). At speed 4 and a
                    // 0.02 s step, that moves about 0.057 per axis each step.
                    movement1 = movement1.normalized * speed * Time.deltaTime;
                    // TransformDirection turns the local offset into world space, so pushing the
                    // stick up moves the character along its own facing.
                    rb.MovePosition(transform.position + transform.TransformDirection(movement1));


                    m_EulerAngleVelocity = new Vector3(0, ui.touchfield.TouchDist.x * smooth, 0);
                    Quaternion deltaRotation = Quaternion.Euler(m_EulerAngleVelocity * Time.deltaTime);
                    rb.MoveRotation(rb.rotation * deltaRotation);
                    // Pitch is taken from touch only when not aiming. While aiming, Update uses
                    // the same drag to pitch the model instead.
                    if (!aim && ui.touchfield.Pressed)
                    {
                        base_cam.transform.Rotate(ui.touchfield.TouchDist.y * smooth * Time.deltaTime * -1, 0, 0);

                        // eulerAngles reports 0..360, so the pitch is made signed before it is
                        // clamped to ±45 degrees. Example: 350 becomes -10, which stays; 300
                        // becomes -60, which is clamped to -45.
                        Vector3 tempvec = base_cam.transform.eulerAngles;
                        tempvec.x = ConvertToAngle180(tempvec.x);
                        tempvec.x = Mathf.Clamp(tempvec.x, -45, 45);
                        base_cam.transform.rotation = Quaternion.Euler(tempvec);
                    }
                    else
                    {
                        // With no pitch input, the pivot eases back to level at a fraction of
                        // 5×deltaTime per step.
                        Quaternion final = Quaternion.Euler(0, 0, 0);
                        base_cam.transform.localRotation = Quaternion.Slerp(base_cam.transform.localRotation, final, 5 * Time.deltaTime);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Wraps an angle in degrees to the range -180..180. Example: 725 loses 360 once and becomes
    /// 365, which is still above 360, so it loses 360 again and becomes 5; -200 becomes 160.
    /// </summary>
    public static float ConvertToAngle180(float input)
    {
        while (input > 360) input -= 360;
        while (input < -360) input += 360;

        if (input > 180)
            input -= 360;
        if (input < -180)
            input = 360 + input;

        return input;
    }

    /// <summary>
    /// Applies a ±0.3 dead zone and snaps everything else to full deflection. Example: 0.2 gives 0,
    /// 0.5 gives 1 and -0.31 gives -1.
    /// </summary>
    public float clamping(float value)
    {
        float temp = value;

        if (temp > 0 && temp < 0.3)
        {
            temp = 0;
        }
        if (temp >= 0.3f)
        {
            temp = 1;
        }
        if (temp < 0 && temp > -0.3f)
        {
            temp = 0;
        }
        if (temp <= -0.3f)
        {
            temp = -1;
        }
        return temp;
    }

    /// <summary>
    /// Toggles running. It does nothing while jumping, kicking, reloading or in a cutscene, so
    /// callers cannot count on it flipping the state.
    /// </summary>
    public void run()
    {
        if (!jumping && !is_kicking && !is_reloading && !iseecutsce)
        {
            if (is_runing)
            {
                is_runing = false;
                anim.SetBool("run", false);
                // When a run stops with a weapon drawn, the put-away countdown restarts from its
                // full length.
                if (get_gun)
                {
                    if (timer_left != null)
                        StopCoroutine(timer_left);
                    timer_left = timer_weapon_left_enum();
                    StartCoroutine(timer_left);
                }
            }
            else
            {
                if (!locked)
                {
                    if (!aim && !switch_wp)
                    {
                        if (!get_gun)
                        {
                            is_runing = true;
                            anim.SetBool("run", true);
                        }
                        else
                        {
                            // The put-away countdown is stopped so the weapon is not holstered in
                            // the middle of a run.
                            if (timer_left != null)
                                StopCoroutine(timer_left);
                            if (get_gun)
                            {
                                is_runing = true;
                                anim.SetBool("run", true);
                            }
                        }

                    }
                    else if (aim)
                    {
                        // aiming() is called first to leave aim. Running then starts if a weapon
                        // is drawn; otherwise run() is called again.
                        aiming();
                        if (timer_left != null)
                            StopCoroutine(timer_left);
                        if (get_gun)
                        {
                            is_runing = true;
                            anim.SetBool("run", true);
                        }
                        else if (!switch_wp)
                            run();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Counts whole seconds while idle. goal_timer is 5..14, because the integer Random.Range
    /// excludes its maximum, and the check needs timer &gt; goal_timer. Example: with a goal of 7,
    /// the roll happens at the 8th second.
    /// </summary>
    IEnumerator rest_enum()
    {
        int timer = 0;
        int goal_timer = UnityEngine.Random.Range(5, 15);
        while (stay)
        {
            yield return new WaitForSeconds(1);
            timer++;
            if (timer > goal_timer)
            {
                int temp_rate = 0;
                // 0..4 is drawn and only 3 or 4 pass, so a rest animation plays two times in five.
                temp_rate = UnityEngine.Random.Range(0, 5);
                if (temp_rate > 2 && !iseecutsce)
                {
                    anim.SetInteger("rest_nm", UnityEngine.Random.Range(0, 2));
                    anim.SetBool("rest", true);
                }
                // Ending the loop clears stay. If the player is still idle, Update calls
                // restingfnc again on the next frame, so the roll repeats.
                stay = false;

            }
        }
    }
    public void restingfnc()
    {
        stay = true;
        if (resting != null) StopCoroutine(resting);
        resting = rest_enum();
        StartCoroutine(resting);
    }
    public void rest_off()
    {
        anim.SetBool("rest", false);
    }
    /// <summary>
    /// Animator inputs and the idle check run every frame. The local h and v here are separate from
    /// the fields set in FixedUpdate.
    /// </summary>
    private void Update()
    {
        if (!iseecutsce && !dead && !locked && !act)
        {
            float h = joystick1.Horizontal();
            float v = joystick1.Vertical();
            h = clamping(h);
            v = clamping(v);
            // Standing still with no weapon, no aim, no injury and no run starts the rest timer
            // once. Any input stops it and clears the rest animation.
            if (h == 0 && v == 0 && !get_gun && !aim && !injured && !is_runing && !iseecutsce)
            {
                if (!stay)
                { restingfnc(); }

            }
            else
            {
                stay = false;
                anim.SetBool("rest", false);
            }
            // The 0.1 s damp time eases the blend parameters toward the snapped -1, 0 or 1 values.
            anim.SetFloat("x", h, 0.1f, Time.deltaTime);
            anim.SetFloat("y", v, 0.1f, Time.deltaTime);
        }
        else
        {
            transform.Rotate(0, 0, 0);
            anim.SetFloat("x", 0, 0.1f, Time.deltaTime);
            anim.SetFloat("y", 0, 0.1f, Time.deltaTime);
        }
        if (!jumping)
        {
            if (aim)
            {
                // While aiming, vertical touch drag pitches the model. The sign is flipped so that
                // dragging up tilts it up.
                Vector3 temp = new Vector3(ui.touchfield.TouchDist.y * angle_rot_speed * -1, 0, 0);
                Quaternion deltaRotation = Quaternion.Euler(temp * Time.deltaTime);
                model.transform.localRotation = model.transform.localRotation * deltaRotation;
                var angles = model.transform.localRotation;
                // The clamp acts on the quaternion's x component, which lies within -1..1.
                // ClampAngle's ±360 wrap therefore never changes it, and only the ±0.3 limit
                // applies.
                angles.x = ClampAngle(angles.x, -0.3f, 0.3f);
                model.transform.localRotation = angles;

                RaycastHit hit;
                // The crosshair and laser are updated only when the ray hits something. On a miss
                // they keep their last state.
                if (Physics.Raycast(pointshoot.transform.position, pointshoot.transform.forward * 100, out hit, Mathf.Infinity))
                {
                    crossair.SetActive(true);
                    crossair.transform.position = mycam.WorldToScreenPoint(hit.point);
                    // The laser's far point is set in its local z at one-fiftieth of the hit
                    // distance.
                    lazer.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, hit.distance / 50));
                }
            }
            else
            {
                model.transform.localRotation = new Quaternion(0, 0, 0, 0);
                crossair.SetActive(false);
            }

        }
        // The glass charge changes every frame. fillAmount below shows it as a fraction, e.g. 40
        // of 100 fills 0.4.
        if (use_glass)
        {
            if (glass_charge > 0)
            {
                glass_charge -= (step_charger * Time.deltaTime);
                ui.eynak.SetActive(true);
                // Play is skipped while the clip is already playing, so the sound is not restarted
                // every frame.
                if (!ui.src_eynak.isPlaying) ui.src_eynak.Play();
            }
            else
            {
                ui.src_eynak.Stop();
                ui.eynak.SetActive(false);
            }
        }
        else
        {
            ui.src_eynak.Stop();
            ui.eynak.SetActive(false);
            // The charge is refilled only while below the maximum. One frame's step can still take
            // it slightly past the maximum.
            if (glass_charge < max_glass_charge)
            {
                glass_charge += (step_charger * Time.deltaTime);
            }
        }
        ui.glass_percent.fillAmount = glass_charge / max_glass_charge;
    }


    /// <summary>
    /// Repeated calls leave a sound that is already playing alone and do not restart it.
    /// </summary>
    public void walking_play()
    {
        walksrc.clip = walksnd;
        if (!walksrc.isPlaying) walksrc.Play();
    }
    public void walking_stop()
    {
        walksrc.Stop();
    }

    /// <summary>
    /// Wraps the value by at most one turn in each direction, then clamps it to min..max.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Moves the camera one Lerp step (5×deltaTime) toward the aim pose, so it must be called every
    /// frame to arrive.
    /// </summary>
    public void changecamera_pos_wall()
    {
        if (!aim)
        {
            cam.transform.position = Vector3.Lerp(cam.transform.position, poscamaim.transform.position, 5 * Time.deltaTime);
        }

    }
    /// <summary>
    /// Restarts the walk-easing coroutine so that two copies never pull the camera at once. It does
    /// nothing while aiming.
    /// </summary>
    public void changecamera_pos_normal()
    {
        if (!aim)
        {
            if (courtin_cam_walk != null)
                StopCoroutine(courtin_cam_walk);
            courtin_cam_walk = chngpos_cam_to_walk();
            StartCoroutine(courtin_cam_walk);
        }

    }
    /// <summary>
    /// Starts the jump camera and push sequence only when not aiming. jump() calls aiming() first,
    /// so aim is off by then.
    /// </summary>
    public void changecamera_pos_jump()
    {
        if (!aim)
        {
            IEnumerator jump_enum = chngpos_cam_to_jump();
            StopCoroutine(jump_enum);
            StartCoroutine(jump_enum);
        }
    }

    /// <summary>
    /// In the first phase, each of 40 steps pushes the body right with a 20000 impulse and pulls
    /// the camera to the jump pose. WaitForSeconds lasts at least one frame, so at 60 fps this
    /// takes about 0.67 s. Then jumping clears and 45 more steps ease the camera back to the walk
    /// pose.
    /// </summary>
    IEnumerator chngpos_cam_to_jump()
    {
        int counter_jump = 40;
        while (counter_jump > 0)
        {
            yield return new WaitForSeconds(0.01f);
            rb.AddForce(transform.right * 20000, ForceMode.Impulse);
            cam.transform.rotation = poscamjump_right.transform.rotation;
            cam.transform.position = Vector3.Lerp(cam.transform.position, poscamjump_right.transform.position, Time.deltaTime * 10);
            counter_jump--;

        }
        jumping = false;
        int counter_jump2 = 45;
        while (counter_jump2 > 0)
        {
            yield return new WaitForSeconds(0.01f);
            cam.transform.rotation = poscamwalk.transform.rotation;
            cam.transform.position = Vector3.Lerp(cam.transform.position, poscamwalk.transform.position, Time.deltaTime * 5);
            counter_jump2--;
            model.transform.Rotate(0, 0, 0);
        }
    }

    /// <summary>
    /// Eases the camera toward the aim pose for at most 200 steps, and only while not aiming and
    /// in_wall stays true.
    /// </summary>
    IEnumerator chngpos_cam_to_aim()
    {
        Debug.Log("while enumaimfisrt");
        int count = 0;
        cam.transform.rotation = poscamaim.transform.rotation;
        cortin_aim_run = true;
        while (!aim && in_wall && count < 200)
        {
            Debug.Log("while enumaimrun");
            yield return new WaitForSeconds(0.01f);
            count++;
            cam.transform.position = Vector3.Lerp(cam.transform.position, poscamaim.transform.position, 5 * Time.deltaTime);


        }
        cortin_aim_run = false;
        Debug.Log("while enum aim end");
    }
    /// <summary>
    /// Eases the camera toward the walk pose for at most 200 steps at 1.1×deltaTime, stopping early
    /// on aim or in_wall. If aim is on at the end, it snaps to the aim pose.
    /// </summary>
    IEnumerator chngpos_cam_to_walk()
    {

        int count = 0;
        while (!aim && !in_wall && count < 200)
        {
            Debug.Log("while enum walk start");
            yield return new WaitForSeconds(0.01f);
            count++;
            cam.transform.position = Vector3.Lerp(cam.transform.position, poscamwalk.transform.position, 1.1f * Time.deltaTime);
        }
        if (aim)
        {
            cam.transform.position = poscamaim.transform.position;
            cam.transform.rotation = cam_poses[0].rotation;
        }


    }

    /// <summary>
    /// Cycles 0 → 1 → 2 → 0, saves the choice at once, and moves the walk pose. Nothing happens
    /// while aiming or in_wall is set.
    /// </summary>
    public void switch_camera()
    {
        if (!aim && !in_wall)
        {
            if (nm_cam < 2)
                nm_cam += 1;
            else
                nm_cam = 0;
            PlayerPrefs.SetInt("nmswitchcam", nm_cam);
            PlayerPrefs.Save();
            poscamwalk.transform.position = cam_poses[nm_cam].position;
            cam.transform.rotation = cam_poses[nm_cam].rotation;
            changecamera_pos_normal();
        }
    }
    public void show_tabar()
    {
        // The stored value must be exactly 1 to show it. GetInt returns 0 for a missing key, so it
        // starts hidden.
        if (PlayerPrefs.GetInt("tabar_show") == 1)
        {
            tabar.SetActive(true);
        }
        else
        {
            tabar.SetActive(false);
        }
    }
    /// <summary>
    /// get_tabar and use_tabar only write the preference. show_tabar must run again to change what
    /// is visible.
    /// </summary>
    public void get_tabar()
    {
        PlayerPrefs.SetInt("tabar_show", 1);
        PlayerPrefs.Save();
    }
    public void use_tabar()
    {
        PlayerPrefs.SetInt("tabar_show", 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Syncs nm_gun with used_gun and refreshes the ammo display. For the default gun it also
    /// resets the magazine size to 10.
    /// </summary>
    public void swich_weapon()
    {
        if (used_gun == guns.ak47)
        {
            nm_gun = 1;

            ui.show_ak47_gun_ammo(cr_ammo_ak47);
        }
        else
        {
            nm_gun = 0;

            kheshab_count_defualt = 10;
            ui.show_defualt_gun_ammo(cr_ammo_defualt);
        }

    }
    /// <summary>
    /// Toggles the drawn weapon. The call is ignored while a grab or put animation plays. get_gun
    /// flips at once, and the coroutine then holds switch_wp for about 1.4 s.
    /// </summary>
    public void get_weapons()
    {

        swich_weapon();
        // A run is stopped first so the grab or put animation does not play during a sprint.
        if (is_runing)
        {
            run();

        }
        if (!switch_wp)
        {
            if (get_gun)
            {
                StartCoroutine(put_wp());
                get_gun = false;
                lazer.SetActive(false);
            }
            else
            {
                get_gun = true;
                lazer.SetActive(true);
                StartCoroutine(grab_wp());
            }
        }


    }
    /// <summary>
    /// Toggles aim. It refuses while dead, injured, switching or jumping. With no weapon drawn, it
    /// draws one and aims in the same call, without the grab wait.
    /// </summary>
    public void aiming()
    {
        if (!dead && !injured && !switch_wp && !jumping)
        {
            if (is_runing)
            {
                run();
            }
            if (get_gun)
            {
                if (aim)
                {
                    aim = false;
                    lazer.SetActive(true);
                    anim.SetBool("aim", false);
                    // Layer 1 is the aiming layer. Its weight is 0 when not aiming and 0.8 while
                    // aiming, and kick_timer saves and restores the same values.
                    anim.SetLayerWeight(1, 0);

                    changecamera_pos_normal();
                    if (timer_left != null)
                        StopCoroutine(timer_left);
                    // After leaving aim, the put-away countdown restarts only for the default gun,
                    // so the ak47 stays drawn.
                    if (nm_gun != 1)
                    {
                        timer_left = timer_weapon_left_enum();
                        StartCoroutine(timer_left);
                    }
                    box_gun1.enabled = false;
                    box_gun2.enabled = false;
                }
                else
                {
                    if (timer_left != null)
                        StopCoroutine(timer_left);
                    aim = true;
                    anim.SetBool("aim", true);
                    lazer.SetActive(true);
                    anim.SetLayerWeight(1, 0.8f);
                    cam.transform.position = poscamaim.transform.position;
                    cam.transform.rotation = cam_poses[0].rotation;
                    box_gun1.enabled = true;
                    box_gun2.enabled = true;
                }
            }
            else
            {
                get_gun = true;
                lazer.SetActive(true);
                // switch_wp is set and cleared within this call, so other code never sees it true
                // from this path.
                switch_wp = true;
                anim.SetTrigger("grab");
                if (nm_gun != 1)
                {
                    gun_defualt_war_model.SetActive(true);
                    gun_idle_defualt_model.SetActive(false);
                }
                anim.SetBool("weapon", true);
                switch_wp = false;
                aim = true;
                anim.SetBool("aim", true);
                anim.SetLayerWeight(1, 0.8f);
                cam.transform.position = poscamaim.transform.position;
                cam.transform.rotation = cam_poses[0].rotation;
                box_gun1.enabled = true;
                box_gun2.enabled = true;
            }
        }
    }
    /// <summary>
    /// Swaps to the ak47 models and ammo display. get_gun and aim are left as they are.
    /// </summary>
    public void change_to_ak47()
    {
        nm_gun = 1;
        used_gun = guns.ak47;
        gun_defualt_war_model.SetActive(false);
        gun_idle_defualt_model.SetActive(false);

        gun_ak47_war_model.SetActive(true);

        anim.SetBool("weapon", true);
        ui.show_ak47_gun_ammo(cr_ammo_ak47);
    }
    /// <summary>
    /// Returns to the holstered default gun, clearing aim, drawn weapon, laser and animator layer
    /// in a single call.
    /// </summary>
    public void change_to_normal_weapon()
    {
        get_gun = false;
        aim = false;
        switch_wp = false;
        lazer.SetActive(false);
        anim.SetBool("aim", false);
        anim.SetLayerWeight(1, 0f);
        anim.SetBool("weapon", false);
        cam.transform.position = poscamwalk.transform.position;
        nm_gun = 0;
        used_gun = guns.defualt;

        gun_defualt_war_model.SetActive(false);
        gun_idle_defualt_model.SetActive(true);
        gun_ak47_war_model.SetActive(false);

        if (timer_left != null)
            StopCoroutine(timer_left);
        ui.show_defualt_gun_ammo(cr_ammo_defualt);
    }
    /// <summary>
    /// Waits timer_weapon_left seconds (12 by default). If the player is not aiming by then, it
    /// clears injured and calls get_weapons, which puts the drawn weapon away.
    /// </summary>
    IEnumerator timer_weapon_left_enum()
    {
        yield return new WaitForSeconds(timer_weapon_left);
        if (!aim)
        {
            injured = false;
            get_weapons();
        }
    }
    /// <summary>
    /// Entry point for the fire button. When not aiming, the first press only raises the weapon and
    /// aims.
    /// </summary>
    public void shooting()
    {
        if (!dead && !injured && !switch_wp && !jumping && !is_shooting && can_shoot && !is_reloading && !shoot_timer)
        {
            if (aim)
            {
                switch (nm_gun)
                {
                    case 0: StartCoroutine(shelik_gun1()); break;
                    case 1: StartCoroutine(shelik_gun2()); break;

                }
            }
            else
            {
                aiming();
            }

        }




    }
    /// <summary>
    /// Fires the default gun in a loop until is_shooting is cleared or a reload begins. Each shot
    /// takes 0.2 s of fire animation plus 0.5 s of cooldown, about 1.4 shots per second.
    /// </summary>
    IEnumerator shelik_gun1()
    {
        is_shooting = true;
        while (is_shooting && can_shoot && !is_reloading)
        {
            if (cr_ammo_defualt > 0 && !shoot_timer)
            {
                sndmngregun.clip = snd_gun;
                sndmngregun.Play();
                cr_ammo_defualt--;
                ui.show_defualt_gun_ammo(cr_ammo_defualt);
                sndmngregun.Play();
                shoot_timer = true;
                anim.SetBool("fire", true);
                anim_gun_defualt.SetBool("shoot", true);
                muzzzle_defualt.Play();
                trace();
                pookke();

                yield return new WaitForSeconds(0.2f);
                anim.SetBool("fire", false);
                anim_gun_defualt.SetBool("shoot", false);
                yield return new WaitForSeconds(0.5f);

                shoot_timer = false;
            }
            else
            {
                // When act is false, manualreload clears is_shooting, so the loop exits after this
                // pass; while act is set it waits a frame and tries again.
                manualreload();
                yield return null;
            }
        }

        // can_shoot and the fire animation are reset however the loop ended.
        can_shoot = true;
        stopshooting();
    }

    /// <summary>
    /// Ray casts from pointshoot against every layer except "act", then handles the first collider
    /// hit according to its tag and components.
    /// </summary>
    public void trace()
    {
        RaycastHit hit;
        LayerMask layerMask = ~(1 << LayerMask.NameToLayer("act"));
        if (Physics.Raycast(pointshoot.transform.position, pointshoot.transform.forward * 100, out hit, Mathf.Infinity, layerMask))
        {
            if (hit.collider.tag == "zombie")
            {
                Debug.Log("hited");
                // Spirit-mode hit: 20 damage to rooh_ctrl on the collider, and a fire decal
                // parented to the collider so it moves with it.
                if (in_war_roh)
                {
                    hit.collider.GetComponent<rooh_ctrl>().mineshealth(20);
                    GameObject decal = Instantiate(bullet_fire);
                    decal.transform.position = hit.point;
                    decal.transform.SetParent(hit.collider.transform, true);
                    decal.transform.localScale = new Vector3(1, 1, 1);
                }
                if (normal_war)
                {
                    // Damage of 25 goes to a zombie_cntroller or herasat on the collider or its
                    // parents. The collider's name is passed along with the hit point.
                    if (hit.collider.GetComponentInParent<zombie_cntroller>() != null)
                    {
                        GameObject decal = Instantiate(bullet_defualt);
                        decal.transform.position = hit.point;
                        decal.transform.SetParent(hit.collider.transform, true);
                        decal.transform.localScale = new Vector3(1, 1, 1);
                        hit.collider.GetComponentInParent<zombie_cntroller>().damage(hit.collider.gameObject.name, transform.forward, hit.point, 25);
                    }
                    if (hit.collider.GetComponentInParent<herasat>() != null)
                    {
                        hit.collider.GetComponentInParent<herasat>().damage(hit.collider.gameObject.name, transform.forward, hit.point, 25);
                        GameObject decal = Instantiate(bullet_defualt);
                        decal.transform.position = hit.point;
                        decal.transform.SetParent(hit.collider.transform, true);
                        decal.transform.localScale = new Vector3(1, 1, 1);
                    }
                }
                Debug.Log(hit.collider.name);

            }
            else
            {
                Debug.Log("not zombie and" + hit.collider.name);
                // A non-zombie object with a Rigidbody is pushed with 10000 force along the
                // player's facing, at the hit point.
                if (hit.rigidbody != null)
                {
                    Debug.Log("hited2");
                    GameObject decal = Instantiate(bullet_defualt);
                    decal.transform.position = hit.point;
                    decal.transform.SetParent(hit.collider.transform, true);
                    decal.transform.localScale = new Vector3(1, 1, 1);
                    hit.rigidbody.AddForceAtPosition(transform.forward * 10000, hit.point);
                }
                else
                {
                    if (hit.collider.tag == "dest")
                    {
                        hit.collider.GetComponent<camera_security_ctrl>().mines_health(100);
                    }
                    if (hit.collider.tag == "collectable")
                    {
                        hit.collider.GetComponent<collectable_pelak>().action();
                    }
                    if (hit.collider.tag == "capsool")
                    {
                        hit.collider.GetComponent<poisne_capsul>().action(hit.point);
                    }
                    // The impact decal for a static hit is left at the hit point with no parent.
                    if (in_war_roh)
                    {
                        GameObject decal = Instantiate(bullet_fire);
                        decal.transform.position = hit.point;
                    }
                    else
                    {
                        GameObject decal = Instantiate(bullet_defualt);
                        decal.transform.position = hit.point;
                        decal.transform.localScale = new Vector3(1, 1, 1);
                    }


                }

            }



        }
    }
    /// <summary>
    /// Spawns a casing at the ejection point, pushes it along that point's up axis and removes it
    /// after 5 s.
    /// </summary>
    public void pookke()
    {
        GameObject casing = Instantiate(pooke_prefab_defualt);
        casing.transform.position = japooke_defualt.transform.position;
        casing.transform.rotation = japooke_defualt.transform.rotation;
        casing.GetComponent<Rigidbody>().AddForce(japooke_defualt.transform.up * 10000);
        Destroy(casing, 5);
    }


    /// <summary>
    /// Reloads the default gun unless act is set. Firing stops first, so the shooting loop ends.
    /// </summary>
    public void manualreload()
    {
        if (!act)
        {
            stopshooting();
            // The integer division passes only when the reserve holds at least one full magazine.
            // Example: 300/10 = 30 passes, but 9/10 = 0 does not. A magazine size of zero throws
            // DivideByZeroException here. A full magazine also blocks the reload.
            if (allammo_defualt / kheshab_count_defualt > 0 && cr_ammo_defualt < kheshab_count_defualt && allammo_defualt > 0)
            {
                if (is_runing)
                {
                    run();
                }
                anim.SetTrigger("reload");
                sndmngregun.clip = snd_gun_reload;
                sndmngregun.Play();
                if (allammo_defualt >= kheshab_count_defualt)
                {

                    // The magazine is set to full, not topped up. Example: with 3 rounds left and
                    // 300 in reserve, the reserve becomes 290 and the magazine 10.
                    allammo_defualt -= kheshab_count_defualt;
                    cr_ammo_defualt = kheshab_count_defualt;
                }
                StartCoroutine(reloadingtime());
            }
        }
    }
    /// <summary>
    /// Holds is_reloading for about 2.64 s (0.1 + 1.14 + 0.5 + 0.9) while swapping the magazine
    /// models. The ammo display updates only at the end.
    /// </summary>
    IEnumerator reloadingtime()
    {
        is_reloading = true;
        stopshooting();
        sndmngregun.clip = snd_gun_reload;
        sndmngregun.Play();
        yield return new WaitForSeconds(0.1f);
        keshab_defualt_model.SetActive(false);
        kheshab_defualt_in_hand.SetActive(true);
        yield return new WaitForSeconds(1.14f);
        keshab_defualt_model.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        kheshab_defualt_in_hand.SetActive(false);

        yield return new WaitForSeconds(0.9f);
        is_reloading = false;
        ui.show_defualt_gun_ammo(cr_ammo_defualt);
    }

    #region function war2

    /// <summary>
    /// Fires the ak47 in a loop. Each shot takes 0.1 s of fire animation plus 0.05 s of cooldown,
    /// about 6.7 shots per second. An empty magazine hands off to manualreload2, which clears
    /// is_shooting when act is off.
    /// </summary>
    IEnumerator shelik_gun2()
    {
        is_shooting = true;
        while (is_shooting && can_shoot && !is_reloading)
        {
            if (cr_ammo_ak47 > 0 && !shoot_timer)
            {
                cr_ammo_ak47--;
                ui.show_ak47_gun_ammo(cr_ammo_ak47);
                sndmngregun.clip = snd_gun_ak47;
                sndmngregun.Play();
                shoot_timer = true;
                anim.SetBool("fire2", true);
                anim_gun_ak47.SetBool("shoot", true);


                muzzzle_ak47.Play();
                trace2();
                pookke2();
                yield return new WaitForSeconds(0.1f);
                anim.SetBool("fire2", false);
                anim_gun_ak47.SetBool("shoot", false);
                yield return new WaitForSeconds(0.05f);

                shoot_timer = false;
            }
            else
            {
                manualreload2();
                yield return null;
            }
        }
        can_shoot = true;
        stopshooting();
    }

    /// <summary>
    /// Same ray as trace. Only a "zombie"-tagged collider that carries sarbaz_ctrl itself takes
    /// damage; every other hit has no effect.
    /// </summary>
    public void trace2()
    {
        RaycastHit hit;
        LayerMask layerMask = ~(1 << LayerMask.NameToLayer("act"));
        if (Physics.Raycast(pointshoot.transform.position, pointshoot.transform.forward * 100, out hit, Mathf.Infinity, layerMask))
        {
            if (hit.collider.tag == "zombie")
            {
                if (hit.collider.GetComponent<sarbaz_ctrl>() != null)
                {
                    hit.collider.GetComponent<sarbaz_ctrl>().mineshealth(damage_ak47);

                    GameObject impact = Instantiate(stone_impact);
                    impact.transform.position = hit.point;
                    // The impact effect is removed after 5 s.
                    Destroy(impact, 5);
                }

            }
        }
    }

    /// <summary>
    /// Same reserve rule as manualreload, applied to the ak47 counters. It does not stop a run, and
    /// the reload sound plays in reloadingtime2.
    /// </summary>
    public void manualreload2()
    {
        if (!act)
        {
            stopshooting2();
            if (allammo_ak47 / kheshab_count_ak47 > 0 && cr_ammo_ak47 < kheshab_count_ak47 && allammo_ak47 > 0)
            {
                anim.SetTrigger("reload");
                if (allammo_ak47 >= kheshab_count_ak47)
                {

                    allammo_ak47 -= kheshab_count_ak47;
                    cr_ammo_ak47 = kheshab_count_ak47;
                }
                StartCoroutine(reloadingtime2());
            }
        }
    }

    public void stopshooting2()
    {
        is_shooting = false;
        anim.SetBool("fire2", false);
    }

    /// <summary>
    /// Holds is_reloading for about 2.75 s (0.4 + 1.45 + 0.9).
    /// </summary>
    IEnumerator reloadingtime2()
    {
        is_reloading = true;
        stopshooting2();
        sndmngregun.clip = snd_gun_ak47_reload;
        sndmngregun.Play();
        yield return new WaitForSeconds(0.4f);
        keshab_ak47_model.SetActive(false);
        kheshab_ak47_in_hand.SetActive(true);
        yield return new WaitForSeconds(1.45f);
        keshab_ak47_model.SetActive(true);
        kheshab_ak47_in_hand.SetActive(false);

        yield return new WaitForSeconds(0.9f);
        is_reloading = false;
        ui.show_ak47_gun_ammo(cr_ammo_ak47);
    }

    public void pookke2()
    {
        GameObject casing = Instantiate(pooke_prefab_ak47);
        casing.transform.position = japooke_ak47.transform.position;
        casing.transform.rotation = japooke_ak47.transform.rotation;
        casing.GetComponent<Rigidbody>().AddForce(japooke_ak47.transform.up * 10000);
        Destroy(casing, 5);
    }

    #endregion
    /// <summary>
    /// Runs every second from Start. It stores the nearest valid target, or null, and shows or
    /// hides the kick button to match.
    /// </summary>
    public void findzombie_action()
    {
        zombi = FindClosestTarget("zombie");
        zombi_btn_active();
    }
    /// <summary>
    /// Returns the nearest tagged object whose zombie_cntroller is neither frozen nor dead, or
    /// whose herasat is neither kicked nor dead, or null if none qualifies.
    /// </summary>
    private GameObject FindClosestTarget(string trgt)
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(trgt);
        GameObject closest = null;
        // Compared with squared distance, so the real reach is √30, about 5.48 units.
        float distance = 30;
        Vector3 position = transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                bool zombie_ok = go.GetComponent<zombie_cntroller>() != null && !go.GetComponent<zombie_cntroller>().freez && !go.GetComponent<zombie_cntroller>().dead;
                bool herasat_ok = go.GetComponent<herasat>() != null && !go.GetComponent<herasat>().is_kicked && !go.GetComponent<herasat>().dead;
                if (zombie_ok || herasat_ok)
                {
                    closest = go;
                    distance = curDistance;
                }

            }
        }
        return closest;
    }
    /// <summary>
    /// The kick button shows only when a target exists and the player is not injured, jumping or
    /// reloading.
    /// </summary>
    public void zombi_btn_active()
    {
        if (zombi != null && !injured && !jumping && !is_reloading)
        {
            kick_btn.SetActive(true);
        }
        else
        {
            kick_btn.SetActive(false);
        }
    }
    /// <summary>
    /// Expects zombi to be set; the kick button is shown only when it is.
    /// </summary>
    public void kick()
    {
        if (zombi.GetComponent<zombie_cntroller>() != null)
        {
            if (!zombi.GetComponent<zombie_cntroller>().dead && !injured && !jumping && !is_runing && !is_kicking)
            {
                // StartCoroutine runs kick_timer up to its first yield at once. is_kicking is
                // therefore already true when the herasat check below runs, so only one kick
                // starts.
                StartCoroutine(kick_timer(0.5f));
            }
        }
        if (zombi.GetComponent<herasat>() != null)
        {
            if (!zombi.GetComponent<herasat>().dead && !injured && !jumping && !is_runing && !is_kicking)
            {
                StartCoroutine(kick_timer(0.5f));
            }
        }
    }

    /// <summary>
    /// Starts a kick with none of the target or state checks that kick() makes.
    /// </summary>
    public void kick_door()
    {
        StartCoroutine(kick_timer(0.5f));
    }
    /// <summary>
    /// The aim, drawn-weapon and aim-layer states are saved, dropped for the kick and restored once
    /// it ends. The kick runs about 1.5 s in total.
    /// </summary>
    IEnumerator kick_timer(float time)
    {
        bool temp_aim = aim;
        bool temp_get_weapom = get_gun;
        float blend = anim.GetLayerWeight(1);

        if (is_runing)
        {
            run();
        }
        is_kicking = true;
        if (aim)
        {
            aim = false;
            anim.SetBool("aim", aim);
            cam.transform.position = poscamwalk.transform.position;
        }
        if (get_gun)
        {
            get_gun = false;
            anim.SetBool("weapon", get_gun);
        }
        if (blend > 0)
        {
            anim.SetLayerWeight(1, 0);
        }

        if (zombi != null)
        {
            Vector3 lookPos = zombi.transform.position - this.transform.position;
            lookPos.y = 0;
            Quaternion rotation = Quaternion.LookRotation(lookPos);
            // A Slerp factor of 1 turns the character straight to face the target along the ground
            // plane.
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, 1f);
        }
        anim.SetBool("kick", true);
        yield return new WaitForSeconds(time);
        src_dialuge.clip = snd_kick;
        src_dialuge.Play();
        // zombi is read again after the wait, so the 50 damage goes to whatever the once-a-second
        // search holds at that moment.
        if (zombi != null)
        {
            if (zombi.GetComponent<zombie_cntroller>() != null)
            {
                zombi.GetComponent<zombie_cntroller>().damage("sss", Vector3.forward, Vector3.forward, 50, true);
            }
            if (zombi.GetComponent<herasat>() != null)
            {
                zombi.GetComponent<herasat>().damage("sss", Vector3.forward, Vector3.forward, 50, true);
            }
        }

        cam.GetComponent<camera_shaking>().ShakeCamera(1, 0.2f);
        yield return new WaitForSeconds(1);
        anim.SetBool("kick", false);
        if (blend > 0)
        {
            anim.SetLayerWeight(1, 0.8f);
        }

        if (temp_aim)
        {
            aim = true;
            anim.SetBool("aim", aim);
            cam.transform.position = poscamaim.transform.position;
        }
        if (temp_get_weapom)
        {
            get_gun = true;
            anim.SetBool("weapon", get_gun);
        }
        is_kicking = false;
    }
    public void stopshooting()
    {
        is_shooting = false;
        anim.SetBool("fire", false);
    }
    /// <summary>
    /// Plays the put animation, swaps to the idle model after 0.7 s and clears switch_wp after 1.4
    /// s. It then re-evaluates injured, since a lowered weapon can show the injured pose.
    /// </summary>
    IEnumerator put_wp()
    {
        switch_wp = true;
        anim.SetTrigger("put");
        yield return new WaitForSeconds(0.7f);
        gun_defualt_war_model.SetActive(false);
        gun_idle_defualt_model.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        anim.SetBool("weapon", false);
        switch_wp = false;
        check_injured();
    }
    /// <summary>
    /// Same as put_wp, with 0.4 s more before switch_wp clears and a run starts.
    /// </summary>
    IEnumerator put_wp_and_run()
    {
        switch_wp = true;
        anim.SetTrigger("put");
        yield return new WaitForSeconds(0.7f);
        gun_defualt_war_model.SetActive(false);
        gun_idle_defualt_model.SetActive(true);
        yield return new WaitForSeconds(0.7f);
        anim.SetBool("weapon", false);
        yield return new WaitForSeconds(0.4f);
        switch_wp = false;
        run();
    }

    /// <summary>
    /// Mirror of put_wp: after 0.7 s the drawn model is shown, and after 1.4 s switch_wp clears.
    /// </summary>
    IEnumerator grab_wp()
    {
        switch_wp = true;
        anim.SetTrigger("grab");
        yield return new WaitForSeconds(0.7f);
        gun_defualt_war_model.SetActive(true);
        gun_idle_defualt_model.SetActive(false);
        yield return new WaitForSeconds(0.7f);
        anim.SetBool("weapon", true);
        switch_wp = false;
    }
    /// <summary>
    /// Damage is ignored during the "Sprinting Forward Roll 1" state on animator layer 2 and during
    /// cutscenes. Regeneration restarts either way.
    /// </summary>
    public void mineshealth(float damage)
    {
        if (!dead)
        {
            if (!anim.GetCurrentAnimatorStateInfo(2).IsName("Sprinting Forward Roll 1") && !iseecutsce)
            {
                health -= damage;
                src_dialuge.clip = snd_hit;
                src_dialuge.Play();
                float healt_count;
                // The tint alpha equals the share of health lost. Example: with a maximum of 1000
                // and health at 750, the alpha is 0.25.
                healt_count = (maxhealth - health) / maxhealth;
                if (courtin_timer_hit != null)
                    StopCoroutine(courtin_timer_hit);
                courtin_timer_hit = timer_hit();
                StartCoroutine(courtin_timer_hit);

                joon.color = new Color(joon.color.r, joon.color.g, joon.color.b, healt_count);
            }
            inc_joon_func();

        }
        // Death is checked after the damage, and only once, because die() sets dead.
        if (!dead)
        {
            if (health <= 0)
            {
                die();
            }
        }
    }

    /// <summary>
    /// is_shooting is held true for 1 s, which blocks shooting(). Running and aiming are left, and
    /// the put-away countdown is stopped.
    /// </summary>
    IEnumerator timer_hit()
    {
        is_shooting = true;
        anim.SetTrigger("hit");
        if (is_runing) { run(); }
        if (aim) { aiming(); }
        if (timer_left != null)
            StopCoroutine(timer_left);
        yield return new WaitForSeconds(1);
        check_injured();
        is_shooting = false;
    }


    /// <summary>
    /// Restarts regeneration so it always waits a full 5 s after the latest hit.
    /// </summary>
    public void inc_joon_func()
    {

        if (inc_joon_courtine == null)
        {
            inc_joon_courtine = inc_joon();
            StartCoroutine(inc_joon_courtine);
        }
        else
        {
            StopCoroutine(inc_joon_courtine);
            inc_joon_courtine = inc_joon();
            StartCoroutine(inc_joon_courtine);

        }

    }
    /// <summary>
    /// After a 5 s delay, adds 5 health every 0.5 s (10 per second) until full or dead. Example:
    /// from 500 to 1000 takes 5 + 50 s. The tint fades with each step.
    /// </summary>
    public IEnumerator inc_joon()
    {
        if (!dead)
        {
            yield return new WaitForSeconds(5);
            while (health < maxhealth && !dead)
            {
                yield return new WaitForSeconds(0.5f);
                health += 5;
                float healt_count;
                healt_count = (maxhealth - health) / maxhealth;
                check_injured();
                joon.color = new Color(joon.color.r, joon.color.g, joon.color.b, healt_count);
            }
            check_injured();
            float healt_count2;
            healt_count2 = (maxhealth - health) / maxhealth;
            joon.color = new Color(joon.color.r, joon.color.g, joon.color.b, healt_count2);
        }
        Debug.Log("end");
    }
    /// <summary>
    /// injured means health is below maximum and no weapon switch is in progress. While aiming it
    /// is always false. With a weapon drawn, not aiming and switching, it is left unchanged.
    /// </summary>
    public void check_injured()
    {
        if (!get_gun)
        {
            if (!switch_wp)
            {
                if (health < maxhealth) { injured = true; anim.SetBool("injured", true); } else { injured = false; anim.SetBool("injured", false); }
            }
            else
            {
                injured = false;
                anim.SetBool("injured", false);
            }

        }
        else
        {
            if (!aim)
            {
                if (!switch_wp)
                {
                    if (health < maxhealth) { injured = true; anim.SetBool("injured", true); } else { injured = false; anim.SetBool("injured", false); }
                }
            }
            else
            {
                anim.SetBool("injured", false);
                injured = false;
            }
        }
    }
    /// <summary>
    /// Hides joon at once through the renderer's fade alpha. That alpha is separate from the colour
    /// alpha that mineshealth and inc_joon write.
    /// </summary>
    public void resetjoon()
    {
        joon.CrossFadeAlpha(0, 0, false);
    }

    #region jump

    /// <summary>
    /// Refused while reloading, in a shot cooldown, dead or in a cutscene. Aim is dropped first.
    /// The model is turned 90 degrees for the sideways push, and Update overwrites that rotation
    /// once jumping clears.
    /// </summary>
    public void jump()
    {
        if (!is_reloading && !shoot_timer && !dead && !iseecutsce)
        {
            if (aim)
            {
                aiming();
            }
            jumping = true;
            changecamera_pos_jump();
            model.transform.Rotate(0, 90, 0);
            anim.SetTrigger("jump");
        }

    }


    /// <summary>
    /// Setting dead and iseecutsce stops movement, damage and regeneration.
    /// </summary>
    public void die()
    {
        dead = true;
        anim.SetTrigger("dead");
        iseecutsce = true;
        ui.close_panel_action();
        StartCoroutine(die_delay());

    }
    IEnumerator die_delay()
    {
        // A zero-second wait still defers the game-over screen to a later frame.
        yield return new WaitForSeconds(0);
        ui.game_over();
    }

    #endregion
    /// <summary>
    /// Stops firing and leaves run and aim. Unless act is set, it then fires the on or off trigger
    /// chosen by use_glass. use_glass itself is not changed in this method.
    /// </summary>
    public void glass()
    {
        stopshooting();
        if (is_runing)
        {run();}
        if (aim)
        {
            aiming();
        }
        if (!act)
        {
            if (use_glass)
            {
                anim.SetTrigger("eynak_off");
            }
            else
            {
                anim.SetTrigger("eynak_on");
            }
        }
        
    }
}
