/*
 * Runs a timed station: the player inserts an item, a countdown runs in a shared HUD timer slot,
 * and at zero the item can be picked up. check hides stations whose lvl13_flashN_end flag is
 * saved. open requires the matching lvl13_flashN flag or have_key, then put plays a cutscene,
 * starts activing_timer and spawns zombies. The timer claims a slot by incrementing
 * player.ui.number_active_timer, disables door colliders and ticks nm_time once a second. get then
 * enables the pickup. in_act and is_active keep cutscenes from overlapping and stop re-entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class pc_flash : MonoBehaviour
{
    /// <summary>
    /// HUD slot (1 or 2) this countdown draws into; check_empty_ui may move it from 2 to 1.
    /// </summary>
    public int number_in_ui;
    public charcontroller player;
    public string tags = "Player";
    /// <summary>
    /// is_active turns true when the countdown starts and is never reset here. It blocks both open
    /// and the trigger canvas.
    /// </summary>
    public bool is_opened, is_active, is_end;
    /// <summary>
    /// True while any cutscene in this class runs; open and put do nothing while it is set.
    /// </summary>
    public bool in_act;
    public bool have_key;
    public GameObject cam,ui_canvas,flash;
    public BoxCollider flash_activator;
    public GameObject flash_alert,alert;
    public BoxCollider activator_pc;
    public AudioSource src;
    public AudioClip snd_need_flash,snd_put_flash;
    public BoxCollider[] doors_activator;
    public GameObject base_timer;
    /// <summary>
    /// These widgets are rebound by check_empty_ui to the player's HUD timer, replacing any
    /// inspector values once a countdown starts.
    /// </summary>
    public Image image_percent;
    public Text txt;
    /// <summary>
    /// nm_time starts at max_nm_time in Start and is decremented by whole seconds.
    /// </summary>
    public float max_nm_time,nm_time;
    /// <summary>
    /// Selects the lvl13_flashN and lvl13_flashN_end keys (1 to 6). Any other number makes check
    /// and open do nothing.
    /// </summary>
    public int number;
    public GameObject[] zombies;
    public GameObject point_of_zombie;
    private void Start()
    {
        nm_time = max_nm_time;
        check();
    }
    /// <summary>
    /// Only hides the alert and disables the activator for a finished station; it does not show the
    /// item or the pickup.
    /// </summary>
    public void check()
    {
        switch (number)
        {
            case 1:
                if (PlayerPrefs.GetInt("lvl13_flash1_end") == 1)
                {
                    alert.SetActive(false);
                    activator_pc.enabled = false;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("lvl13_flash2_end") == 1)
                {
                    alert.SetActive(false);
                    activator_pc.enabled = false;
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("lvl13_flash3_end") == 1)
                {
                    alert.SetActive(false);
                    activator_pc.enabled = false;
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("lvl13_flash4_end") == 1)
                {
                    alert.SetActive(false);
                    activator_pc.enabled = false;
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("lvl13_flash5_end") == 1)
                {
                    alert.SetActive(false);
                    activator_pc.enabled = false;
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("lvl13_flash6_end") == 1)
                {
                    alert.SetActive(false);
                    activator_pc.enabled = false;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The six cases differ only in their key. Without the item, the sound starts only if the
    /// source is idle, and the two-second view of the empty station always plays.
    /// </summary>
    public void open()
    {
        if (in_act == false && is_active == false)
        {
            switch (number)
            {
                case 1:
                    if (PlayerPrefs.GetInt("lvl13_flash1") == 1 || have_key==true)
                    {
                        put();
                        activator_pc.enabled = false;
                    }
                    else
                    {
                        src.clip = snd_need_flash;
                        if (src.isPlaying == false)
                        {
                            src.Play();
                        }
                        StartCoroutine(show_empty_flash());
                    }
                    break;
                case 2:
                    if (PlayerPrefs.GetInt("lvl13_flash2") == 1 || have_key == true)
                    {
                        put();
                        activator_pc.enabled = false;
                    }
                    else
                    {
                        src.clip = snd_need_flash;
                        if (src.isPlaying == false)
                        {
                            src.Play();
                        }
                        StartCoroutine(show_empty_flash());
                    }
                    break;
                case 3:
                    if (PlayerPrefs.GetInt("lvl13_flash3") == 1 || have_key == true)
                    {
                        put();
                        activator_pc.enabled = false;
                    }
                    else
                    {
                        src.clip = snd_need_flash;
                        if (src.isPlaying == false)
                        {
                            src.Play();
                        }
                        StartCoroutine(show_empty_flash());
                    }
                    break;
                case 4:
                    if (PlayerPrefs.GetInt("lvl13_flash4") == 1 || have_key == true)
                    {
                        put();
                        activator_pc.enabled = false;
                    }
                    else
                    {
                        src.clip = snd_need_flash;
                        if (src.isPlaying == false)
                        {
                            src.Play();
                        }
                        StartCoroutine(show_empty_flash());
                    }
                    break;
                case 5:
                    if (PlayerPrefs.GetInt("lvl13_flash5") == 1 || have_key == true)
                    {
                        put();
                        activator_pc.enabled = false;
                    }
                    else
                    {
                        src.clip = snd_need_flash;
                        if (src.isPlaying == false)
                        {
                            src.Play();
                        }
                        StartCoroutine(show_empty_flash());
                    }
                    break;
                case 6:
                    if (PlayerPrefs.GetInt("lvl13_flash6") == 1 || have_key == true)
                    {
                        put();
                        activator_pc.enabled = false;
                    }
                    else
                    {
                        src.clip = snd_need_flash;
                        if (src.isPlaying == false)
                        {
                            src.Play();
                        }
                        StartCoroutine(show_empty_flash());
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Disables the alert and activator before the coroutine starts, so the trigger cannot reopen
    /// the station during the cutscene.
    /// </summary>
    public void put()
    {
        if (in_act == false)
        {
            alert.SetActive(false);
            activator_pc.enabled = false;
            ui_canvas.SetActive(false);
            StartCoroutine(put_flash());
        }        
    }
    /// <summary>
    /// Takes 1.5 s until the item appears and 1 s more until control returns. StartCoroutine runs
    /// activing_timer up to its first yield immediately, so the slot claim and door lock happen
    /// before the zombies spawn.
    /// </summary>
    System.Collections.IEnumerator put_flash()
    {
        in_act = true;
        ui_canvas.SetActive(false);
        cam.SetActive(true);
        player.cam.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        yield return new WaitForSeconds(1.5f);
        flash.SetActive(true);
        if (snd_put_flash != null)
        {
            src.clip = snd_put_flash;
            src.Play();
        }
        yield return new WaitForSeconds(1f);
        player.cam.SetActive(true);
        cam.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        StartCoroutine(activing_timer());
        in_act = false;
        crt_zombie();
    }
    /// <summary>
    /// Incrementing the shared counter assigns slots: the first running countdown gets 1, a
    /// concurrent second gets 2. Door colliders stay disabled when the loop ends; nothing here
    /// re-enables them.
    /// </summary>
    System.Collections.IEnumerator activing_timer()
    {
        player.ui.number_active_timer++;
        number_in_ui = player.ui.number_active_timer;
        check_empty_ui();
        convert_time();
        for (int a=0;a< doors_activator.Length;a++)
        {
            doors_activator[a].enabled = false;
        }
        is_active = true;
        // Each pass waits one second and then decrements. Starting from 90, that is 90 passes,
        // about 90 s; a start of 2.5 ends after three ticks at -0.5.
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
    /// With one active timer, a station holding slot 2 hides timer2, shows timer1 and rebinds to
    /// slot 1; a station in slot 1 just rebinds. With two active timers each binds its own slot.
    /// Other counter values leave the bindings unchanged.
    /// </summary>
    public void check_empty_ui()
        {
            if (player.ui.number_active_timer==1)
            {
                if (number_in_ui==2)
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
        //minutes -> nm_time/60 -> Mathf.FloorToInt(nm_time / 60)
        //seconds -> nm_time%60 -> Mathf.RoundToInt(nm_time%60)
        if (nm_time >= 60)
        {
            // Worked example: nm_time 75 gives "1:15"; 65 gives "1:5", since seconds are not
            // zero-padded. The fill rises from 0 at the start to 1 at zero; with max 90 and 75
            // left it is 15/90 ≈ 0.17.
            txt.text = Mathf.FloorToInt(nm_time / 60) + ":" + Mathf.RoundToInt(nm_time % 60);
            image_percent.fillAmount = (max_nm_time - nm_time) / max_nm_time;
        }
        else
        {
            // Below a minute the float is printed directly, so 5 shows as "0:5".
            txt.text = "0:" + nm_time;
            image_percent.fillAmount = (max_nm_time - nm_time) / max_nm_time;
        }
    }
    /// <summary>
    /// Shows the empty station through the station camera for two seconds, then restores the canvas
    /// and control.
    /// </summary>
    System.Collections.IEnumerator show_empty_flash()
    {
        in_act = true;
        ui_canvas.SetActive(false);
        cam.SetActive(true);
        player.cam.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        
        yield return new WaitForSeconds(2f);
        ui_canvas.SetActive(true);
        player.cam.SetActive(true);
        cam.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        in_act = false;
    }
    /// <summary>
    /// Replaces the countdown text with the ready message and enables the pickup collider and
    /// alert; the timer widget stays visible.
    /// </summary>
    public void get()
    {
        txt.text = "فلش،آماده ی برداشتن است";
        flash_activator.enabled = true;
        flash_alert.SetActive(true);
    }
    /// <summary>
    /// Null entries are skipped. Warp moves the NavMeshAgent itself to the spawn point, which
    /// setting transform.position alone does not do for an agent; each entry is expected to carry a
    /// NavMeshAgent.
    /// </summary>
    public void crt_zombie()
    {
        for(int a=0;a< zombies.Length; a++)
        {
            if (zombies[a] != null)
            {
                zombies[a].SetActive(true);
                zombies[a].transform.position = point_of_zombie.transform.position;
                zombies[a].GetComponent<NavMeshAgent>().Warp(point_of_zombie.transform.position);
            }
        }
    }
    private void OnTriggerStay(Collider col)
    {
        // The is_active test keeps the canvas from reappearing once the countdown has started.
        if ((col.gameObject.tag == tags) && (is_opened == false) && is_active == false)
        {
            is_opened = true;
            ui_canvas.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            ui_canvas.SetActive(false);
        }
    }
}
