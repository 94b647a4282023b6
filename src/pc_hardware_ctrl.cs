/*
 * Runs the central station of the same timed puzzle. Installing the drive removes the items and
 * saves all six lvl13_flashN flags, so the satellite stations accept them. Once every
 * lvl13_flashN_end flag is saved (or have_flash is set), the items go back and a copy countdown
 * starts. check rebuilds the scene from lvl13_hard_get, _put and _end, and open chooses among
 * three coroutines. timer_to_copy uses the same HUD slot logic as the stations, and get enables
 * the drive pickup.
 */
using UnityEngine;
using UnityEngine.UI;

public class pc_hardware_ctrl : MonoBehaviour
{
    public int number_in_ui;
    public charcontroller player;
    public string tags = "Player";
    public bool is_opened;
    public GameObject ui_canvas,base_timer;
    public Image image_percent;
    public Text txt;
    public GameObject cam_hard,cam_flash;
    public GameObject hard,hard_alert;
    public BoxCollider hard_activator;
    /// <summary>
    /// True during any cutscene here; open ignores presses while it is set.
    /// </summary>
    public bool in_act;
    /// <summary>
    /// Set by check when the drive is held or installed; open tests it before anything else.
    /// </summary>
    public bool have_key;
    public GameObject[] flashes;
    public GameObject alert;
    public BoxCollider activator;
    /// <summary>
    /// Each of these is OR-ed with the matching PlayerPrefs test in check or open, so setting one
    /// true takes the same branch as the saved flag.
    /// </summary>
    public bool have_hard;
    public bool have_put_hard;
    public bool have_flash;
    public BoxCollider[] doors_activator;
    public GameObject zombie_herasat;
    public AudioSource src;
    public AudioClip snd_need_key;
    public AudioClip snd_act;
    public AudioClip snd_need_information;
    public float max_nm_time, nm_time;
    /// <summary>
    /// When true, check takes the finished branch whatever is saved.
    /// </summary>
    public bool deactive=false;
    private void Start()
    {
        check();
    }
    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the first test reads (get &amp;&amp; put
    /// &amp;&amp; end) || deactive. Finished hides the drive, shows the items and disables the
    /// activator. Installed shows the drive and hides the items. Only held sets have_key. Otherwise
    /// have_key keeps its inspector value.
    /// </summary>
    public void check()
    {
        if (PlayerPrefs.GetInt("lvl13_hard_get") == 1 && PlayerPrefs.GetInt("lvl13_hard_put") == 1 && PlayerPrefs.GetInt("lvl13_hard_end") == 1 || deactive==true)
        {
            hard.SetActive(false);
            for (int a = 0; a < flashes.Length; a++)
            {
                flashes[a].SetActive(true);
            }
            activator.enabled = false;
        }
        else if(PlayerPrefs.GetInt("lvl13_hard_get") == 1 && PlayerPrefs.GetInt("lvl13_hard_put") == 1 || have_put_hard==true)
        {
            have_key = true;
            hard.SetActive(true);
            for (int a = 0; a < flashes.Length; a++)
            {
                flashes[a].SetActive(false);
            }
        }
        else if (PlayerPrefs.GetInt("lvl13_hard_get") == 1 || have_hard == true)
        {
            have_key = true;
        }
}
    /// <summary>
    /// Both tests run in sequence on one press. lvl13_hard_put is saved only after the install
    /// cutscene ends, so on the press that installs the drive the second test still reads 0 from
    /// PlayerPrefs.
    /// </summary>
    public void open()
    {
        if (in_act == false)
        {
            if (have_key == true)
            {
                if (PlayerPrefs.GetInt("lvl13_hard_get") == 1 && PlayerPrefs.GetInt("lvl13_hard_put") == 0 || have_hard == true && have_put_hard == false)
                {
                    StartCoroutine(put_hard_pick_flash());
                }
                if (PlayerPrefs.GetInt("lvl13_hard_get") == 1 && PlayerPrefs.GetInt("lvl13_hard_put") == 1 || have_put_hard == true)
                {
                    // Needs all six station end flags, or have_flash; otherwise only the "need
                    // information" sound plays, if the source is idle.
                    if (PlayerPrefs.GetInt("lvl13_flash1_end") == 1 && PlayerPrefs.GetInt("lvl13_flash2_end") == 1 && PlayerPrefs.GetInt("lvl13_flash3_end") == 1 && PlayerPrefs.GetInt("lvl13_flash4_end") == 1 && PlayerPrefs.GetInt("lvl13_flash5_end") == 1 && PlayerPrefs.GetInt("lvl13_flash6_end") == 1 || have_flash == true)
                    {
                        StartCoroutine(put_flash());
                    }
                    else
                    {
                        src.clip = snd_need_information;
                        if (src.isPlaying == false)
                        {
                            src.Play();
                        }
                    }
                }
            }
            else
            {
                StartCoroutine(show_empty_hard());
            }
        }
    }
    /// <summary>
    /// Takes 0.3 s before the sound and 1.5 s after it. The alert is hidden for that time and then
    /// shown again.
    /// </summary>
    System.Collections.IEnumerator show_empty_hard()
    {
        in_act = true;
        alert.SetActive(false);
        cam_hard.SetActive(true);
        player.cam.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        ui_canvas.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        src.clip = snd_need_key;
        if (src.isPlaying == false)
        {
            src.Play();
        }
        yield return new WaitForSeconds(1.5f);
        ui_canvas.SetActive(true);
        player.cam.SetActive(true);
        cam_hard.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        alert.SetActive(true);
        in_act = false;
    }
    /// <summary>
    /// Timing: the drive appears at 0.3 s and the camera switches 1.5 s later. The items vanish one
    /// every 0.2 s, then 1.5 s more pass; with six items that is 4.5 s. The flags are written only
    /// at the end, and all six flash keys are set whatever the length of flashes.
    /// </summary>
    System.Collections.IEnumerator put_hard_pick_flash()
    {
        in_act = true;
        ui_canvas.SetActive(false);
        alert.SetActive(false);
        cam_hard.SetActive(true);
        player.cam.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();        
        yield return new WaitForSeconds(0.3f);
        src.clip = snd_act;
        if (src.isPlaying == false)
        {
            src.Play();
        }
        hard.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        cam_flash.SetActive(true);
        cam_hard.SetActive(false);
        for (int a = 0; a < flashes.Length; a++)
        {
            yield return new WaitForSeconds(0.2f);
            flashes[a].SetActive(false);
        }
        yield return new WaitForSeconds(1.5f);
        player.cam.SetActive(true);
        cam_flash.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        alert.SetActive(true);
        ui_canvas.SetActive(true);
        in_act = false;
        PlayerPrefs.SetInt("lvl13_hard_put", 1);
        PlayerPrefs.SetInt("lvl13_flash1", 1);
        PlayerPrefs.SetInt("lvl13_flash2", 1);
        PlayerPrefs.SetInt("lvl13_flash3", 1);
        PlayerPrefs.SetInt("lvl13_flash4", 1);
        PlayerPrefs.SetInt("lvl13_flash5", 1);
        PlayerPrefs.SetInt("lvl13_flash6", 1);
        PlayerPrefs.Save();
        player.ui.set_flashes();
    }
    /// <summary>
    /// Disabling the activator here makes the station unusable afterwards; each item reappears 0.2
    /// s after its sound.
    /// </summary>
    System.Collections.IEnumerator put_flash()
    {
        in_act = true;
        alert.SetActive(false);
        activator.enabled = false;
        ui_canvas.SetActive(false);
        cam_flash.SetActive(true);
        player.cam.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        yield return new WaitForSeconds(0.3f);
        for (int a = 0; a < flashes.Length; a++)
        {
            src.clip = snd_act;
            src.Play();
            yield return new WaitForSeconds(0.2f);
            flashes[a].SetActive(true);
        }
        yield return new WaitForSeconds(1.5f);
        player.cam.SetActive(true);
        cam_flash.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        StartCoroutine(timer_to_copy());
    }
    /// <summary>
    /// Shows the guard object and claims a HUD slot by incrementing the shared counter. The doors
    /// stay disabled after the countdown ends.
    /// </summary>
    System.Collections.IEnumerator timer_to_copy()
    {
        zombie_herasat.SetActive(true);
        player.ui.number_active_timer++;
        number_in_ui = player.ui.number_active_timer;
        check_empty_ui();
        convert_time();
        for (int a = 0; a < doors_activator.Length; a++)
        {
            doors_activator[a].enabled = false;
        }
        while (nm_time > 0)
        {
            check_empty_ui();
            yield return new WaitForSeconds(1.0f);
            nm_time--;
            convert_time();
        }
        get();
    }
    /// <summary>
    /// Replaces the countdown text with the ready message and enables the drive pickup collider and
    /// alert.
    /// </summary>
    public void get()
    {
        txt.text = "هارد،آماده ی برداشتن است";
        hard_activator.enabled = true;
        hard_alert.SetActive(true);
    }
    /// <summary>
    /// With one active timer, slot 2 moves to slot 1 and timer2 is hidden; with two, each countdown
    /// keeps its own slot. Other counts leave the bindings unchanged.
    /// </summary>
    public void check_empty_ui()
    {
        if (player.ui.number_active_timer == 1)
        {
            if (number_in_ui == 2)
            {
                number_in_ui = 1;
                player.ui.timer2.SetActive(false);
                player.ui.timer1.SetActive(true);
                base_timer = player.ui.timer1;
                image_percent = player.ui.img_timer1;
                txt = player.ui.txt_timer1;
            }
            if (number_in_ui == 1)
            {
                player.ui.timer1.SetActive(true);
                base_timer = player.ui.timer1;
                image_percent = player.ui.img_timer1;
                txt = player.ui.txt_timer1;
            }
        }
        if (player.ui.number_active_timer == 2)
        {
            if (number_in_ui == 2)
            {

                player.ui.timer2.SetActive(true);
                base_timer = player.ui.timer2;
                image_percent = player.ui.img_timer2;
                txt = player.ui.txt_timer2;
            }
            if (number_in_ui == 1)
            {
                player.ui.timer1.SetActive(true);
                base_timer = player.ui.timer1;
                image_percent = player.ui.img_timer1;
                txt = player.ui.txt_timer1;
            }
        }
    }
    public void convert_time()
    {
        if (nm_time >= 60)
        {
            // Worked example: max 120 with 100 left gives "1:40" and a fill of 20/120 ≈ 0.17;
            // seconds are not zero-padded.
            txt.text = Mathf.FloorToInt(nm_time / 60) + ":" + Mathf.RoundToInt(nm_time % 60);
            image_percent.fillAmount = (max_nm_time - nm_time) / max_nm_time;
        }
        else
        {
            txt.text = "0:" + nm_time;
            image_percent.fillAmount = (max_nm_time - nm_time) / max_nm_time;
        }
    }
    private void OnTriggerStay(Collider col)
    {
        // The is_opened latch makes the canvas show and the player be captured once per entry;
        // unlike the stations, this also happens after the countdown has started.
        if ((col.gameObject.tag == tags) && (is_opened == false))
        {
            is_opened = true;
            ui_canvas.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {
        // Hides the canvas on leaving; the coroutines keep running, since they do not depend on
        // the trigger.
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            ui_canvas.SetActive(false);
        }
    }
}
