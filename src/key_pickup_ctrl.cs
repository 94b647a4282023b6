/*
 * Runs a pickup point in the level. While a Player-tagged collider stays in the trigger, the
 * pickup canvas is shown and that collider's charcontroller is stored. pickup() then turns off
 * key_activator, hides the canvas, restores the player's camera and passes nm_lvl to addkey.
 * addkey maps the number to a per-level effect. Most effects are coroutines that close the
 * player's action panel, show a pickup panel, play a sound, wait, reopen the panel, write flags to
 * PlayerPrefs and often destroy this object. The trigger must have stored player before pickup
 * runs, because the coroutines read player.ui.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class key_pickup_ctrl : MonoBehaviour
{

    /// <summary>
    /// Assigned from the overlapping collider in OnTriggerStay unless set in the inspector. pickup
    /// and most coroutines dereference it.
    /// </summary>
    public charcontroller player;
    /// <summary>
    /// Latch that stops OnTriggerStay from re-showing the canvas and re-reading the player on every
    /// physics step. OnTriggerExit clears it.
    /// </summary>
    public bool is_opened;
    public GameObject canvas_key_pickup;
    public GameObject panel_enter;
    public GameObject panel_kart;
    public GameObject panel_3;
    public GameObject lvl4_panel_key_herasat;
    public GameObject lvl4_panel_key_202;

    public AudioSource src;
    public AudioClip snd_pick;
    public AudioClip snd_pick1;

    /// <summary>
    /// Compared with the overlapping collider's GameObject tag. The default is Player.
    /// </summary>
    public string tags = "Player";
    public GameObject dialuge;

    /// <summary>
    /// Turned off in pickup, and again in actionlvl311, once the key has been taken.
    /// </summary>
    public BoxCollider key_activator;
    /// <summary>
    /// Chooses the addkey branch for this instance. For example, 500 runs action500 and 11231 runs
    /// actionlvl11231.
    /// </summary>
    public int nm_lvl;

    /// <summary>
    /// Receives have_key = true in case 2 and in action5.
    /// </summary>
    public door_taki_animated door;
    /// <summary>
    /// action6 indexes elements 0 and 1, so it expects at least two animators here.
    /// </summary>
    public Animator[] doors;

    public GameObject myalert;

    public GameObject lvl4_key_vorodi_herasat;
    public door_animated_controller lvl4_door_vorodi_herasat;
    public GameObject  lvl4_1_cam;
    public GameObject object_hide;
    /// <summary>
    /// action6 activates these one at a time, one second apart, in array order.
    /// </summary>
    public GameObject[] zombies;


    public kart_ctrl lvl11_door_go_to_12;


    //lvl 13

    public pc_flash lvl13_pc_flash;

    // Start is called before the first frame update
    void Start()
    {
        


    }

    /// <summary>
    /// Hides the canvas and turns off key_activator before dispatching, so addkey runs last.
    /// Several addkey branches then show canvas_key_pickup again with their own panel inside it.
    /// </summary>
    public void pickup () {
        player.reset_for_cinematic();

        key_activator.enabled = false;
        canvas_key_pickup.SetActive(false);
        player.changecamera_pos_normal();
        addkey(nm_lvl);


    }

    /// <summary>
    /// Called on each physics step while a collider overlaps. The is_opened latch limits showing
    /// the canvas and capturing the player to once per entry. GetComponent searches only the
    /// collider's own GameObject, so the charcontroller must sit on the tagged object itself.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                canvas_key_pickup.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }
        }
    }

    /// <summary>
    /// Clears the latch so the next stay shows the canvas again. The stored player reference is
    /// kept.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_key_pickup.SetActive(false);
        }
    }

    /// <summary>
    /// Codes 0 and 1, and any code not listed, do nothing. Codes 2, 3 and 4 act at once. Every
    /// other listed code starts a coroutine on this MonoBehaviour, so that coroutine stops if this
    /// object is destroyed or deactivated during one of its waits.
    /// </summary>
    public void addkey(int nm)
    {

        switch (nm)
        {
            case 0:
                break;
            case 1:

                break;
            case 2:
                // Unlocks the door through its have_key field and plays the pickup sound. This
                // pickup object stays in the scene.
                door.have_key = true;
                src.clip = snd_pick;
                src.Play();

                break;
            case 3:

                // Hides only the mesh. The GameObject stays active, and no flag is saved.
                object_hide.GetComponent<MeshRenderer>().enabled = false;

                break;
            case 311:

                StartCoroutine(actionlvl311());

                break;
            case 4:

                object_hide.GetComponent<MeshRenderer>().enabled = false;

                break;
            case 500:

                StartCoroutine(action500());

                break;
            case 5:


                StartCoroutine(action5());
                

                break;
            // StartCoroutine runs action6 up to its first yield straight away. By the time myalert
            // is hidden and the flag is saved here, the camera swap has already happened. The save
            // does not wait for the cinematic to finish.
            case 6:

                StartCoroutine(action6());

                myalert.SetActive(false);

                PlayerPrefs.SetInt("lvl_4_1_circle", 1 );
                PlayerPrefs.Save();
                Debug.Log("saved");
                break;

            case 11:

                StartCoroutine(actionlvl11());
                break;

            case 11231:

                StartCoroutine(actionlvl11231());
                break;
            case 11232:

                StartCoroutine(actionlvl11232());

                break;
            case 11233:

                StartCoroutine(actionlvl11233());

                break;
            case 11234:

                StartCoroutine(actionlvl11234());

                break;
            case 11235:

                StartCoroutine(actionlvl11235());

                break;
            case 11221:

                StartCoroutine(actionlvl11221());

                break;
            case 11211:

                StartCoroutine(actionlvl11211());

                break;
            case 11212:

                StartCoroutine(actionlvl11212());

                break;
            case 11213:

                StartCoroutine(actionlvl11213());

                break;
            case 11111:

                StartCoroutine(actionlvl11111());

                break; 
            case 11121:

                StartCoroutine(actionlvl11121());

                break;
            case 13:

                StartCoroutine(actionlvl13());

                break;
            case 13211:

                StartCoroutine(actionlvl13211());

                break;
            case 1411:

                StartCoroutine(actionlvl1411());

                break;
            case 1412:

                StartCoroutine(actionlvl1412());

                break;

            case 1711:

                StartCoroutine(actionlvl1711());

                break;
        }
    }

    /// <summary>
    /// Shows panel_kart and the sound at once. dialuge is enabled after 1 s, and the UI is restored
    /// 4 s later, 5 s in total. The flag is saved only after that, so destroying or deactivating
    /// this object earlier leaves lvl_3_1_paper unsaved.
    /// </summary>
    private IEnumerator actionlvl311()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        key_activator.enabled = false;
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(1);
        // dialuge is optional for this code. When it is null, that step is skipped and the timing
        // stays the same.
        if (dialuge != null)
        {
            dialuge.SetActive(true);
        }

        yield return new WaitForSeconds(4);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl_3_1_paper", 1);
        PlayerPrefs.Save();

        Destroy(gameObject);

    }

    /// <summary>
    /// Unlike the card pickups further down, this writes its flag before waiting and never destroys
    /// the object. It hides only the mesh, and the canvas closes after 2 s.
    /// </summary>
    private IEnumerator action5()
    {
        player.ui.close_panel_action();
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        lvl4_panel_key_202.SetActive(true);
        object_hide.GetComponent<MeshRenderer>().enabled = false;

        src.clip = snd_pick;
        src.Play();
        myalert.SetActive(false);

        // The same door_taki_animated field that case 2 sets.
        door.have_key = true;

        PlayerPrefs.SetInt("lvl_4_door202_key", 1);
        PlayerPrefs.Save();



        yield return new WaitForSeconds(2);
        canvas_key_pickup.SetActive(false);
        player.ui.open_panel_action();

    }

    /// <summary>
    /// Follows the action5 sequence but shows lvl4_panel_key_herasat. It also unlocks
    /// lvl4_door_vorodi_herasat, a door_animated_controller, and saves its own flag immediately.
    /// </summary>
    private IEnumerator action500()
    {
        player.ui.close_panel_action();
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        lvl4_panel_key_herasat.SetActive(true);
        object_hide.GetComponent<MeshRenderer>().enabled = false;

        src.clip = snd_pick;
        src.Play();
        myalert.SetActive(false);

        lvl4_door_vorodi_herasat.have_key = true;


        PlayerPrefs.SetInt("lvl_4_door_herasat", 1);
        PlayerPrefs.Save();



        yield return new WaitForSeconds(2);
        canvas_key_pickup.SetActive(false);
        player.ui.open_panel_action();

    }

    /// <summary>
    /// A cinematic timeline. lvl4_1_cam replaces player.cam for 4 s, with the sound and mesh hide
    /// at 2 s. The zombies then appear one per second. The door animators get play, a second sound
    /// plays, and close follows 10 s later. The action panel returns about 14 + n seconds after the
    /// start, where n is the zombie count; with 3 zombies that is 17 s.
    /// </summary>
    private IEnumerator action6()
    {
        player.ui.close_panel_action();

        lvl4_1_cam.SetActive(true);
        player.cam.SetActive(false);

        yield return new WaitForSeconds(2);
        src.clip = snd_pick;
        src.Play();
        object_hide.GetComponent<MeshRenderer>().enabled = false; 

        yield return new WaitForSeconds(2);

        player.cam.SetActive(true);
        lvl4_1_cam.SetActive(false);

        // Each activation is followed by a one-second wait, the last one included, so the doors
        // open one second after the final zombie.
        for (int i = 0; i < zombies.Length; i++)
        {
            zombies[i].SetActive(true);
            yield return new WaitForSeconds(1);
        }

        // The animators are driven through play and close bool parameters. play is never reset, so
        // both stay true after the close step.
        doors[0].SetBool("play", true);
        doors[1].SetBool("play", true);


        src.clip = snd_pick1;
        src.Play();

        yield return new WaitForSeconds(10);

        doors[0].SetBool("close", true);
        doors[1].SetBool("close", true);


        player.ui.open_panel_action();
        
    }

    /// <summary>
    /// Plays no sound. After 2 s it restores the UI, unlocks lvl11_door_go_to_12 through have_key
    /// and saves the flag. This object is left in the scene.
    /// </summary>
    private IEnumerator actionlvl11()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        yield return new WaitForSeconds(2);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);
        lvl11_door_go_to_12.have_key = true;

        PlayerPrefs.SetInt("lvl11_cart_go_to_12", 1);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// This is the pattern for the card pickups below: close the action panel, hide the alert, show
    /// the canvas with panel_kart, play snd_pick, wait, restore the UI, write flags, Save, then
    /// Destroy. They differ only in the wait (2 s here and in actionlvl11232, 5 s in the rest) and
    /// in the keys written.
    /// </summary>
    private IEnumerator actionlvl11231()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(2);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_card_door_11_1", 1);
        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11232()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(2);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_card_door_11_1_1", 1);
        // Both flags are written before a single Save, so they are persisted together.
        PlayerPrefs.SetInt("lvl11_2_key_farman", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11233()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_info_saat2", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11234()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_2_key_anbari", 1);
        PlayerPrefs.SetInt("lvl11_2_herasat_boos_idcard", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11235()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_card_door_11_1_2", 1);
        

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11221()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_1_1_kilide_11_2_herasat_door_boos", 1);
        PlayerPrefs.SetInt("lvl11_2_farman_muse_boos_card", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11211()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_info_saat3", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11212()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_1_1_circle", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11213()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_2_farman_safebox_cricle", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11111()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl_11_2_herasat_ghofl_taki_kilid", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    private IEnumerator actionlvl11121()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl11_info_saat4", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
    /// <summary>
    /// After the common 5 s card sequence, lvl13_pc_flash.number picks which lvl13_flashN_end flag
    /// to set. A number outside 1 to 6 sets no flag, but set_flashes still runs and the object is
    /// still destroyed.
    /// </summary>
    private IEnumerator actionlvl13()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        // All six cases run the same steps with a different key. Each case decrements the shared
        // player.ui.number_active_timer, and only when the counter lands exactly on 0 is every
        // doors_activator entry enabled. For example, with the counter at 2, the first flash
        // leaves 1 and the second reaches 0 and opens the doors. A counter already at 0 drops to
        // -1 and skips the loop.
        switch (lvl13_pc_flash.number)
        {
            case 1:
                PlayerPrefs.SetInt("lvl13_flash1_end", 1);
                player.ui.number_active_timer--;
                PlayerPrefs.Save();

                if (player.ui.number_active_timer == 0)
                {
                    for (int i = 0; i < lvl13_pc_flash.doors_activator.Length; i++)
                    {
                        lvl13_pc_flash.doors_activator[i].enabled = true;
                        
                    }

                }
                // Each handled flash hides base_timer on the lvl13_pc_flash instance this pickup
                // references.
                lvl13_pc_flash.base_timer.SetActive(false);


                break;
            case 2:
                PlayerPrefs.SetInt("lvl13_flash2_end", 1);
                player.ui.number_active_timer--;
                PlayerPrefs.Save();

                if (player.ui.number_active_timer == 0)
                {
                    for (int i = 0; i < lvl13_pc_flash.doors_activator.Length; i++)
                    {
                        lvl13_pc_flash.doors_activator[i].enabled = true;
                        
                    }

                }
                lvl13_pc_flash.base_timer.SetActive(false);
                break;
            case 3:
                PlayerPrefs.SetInt("lvl13_flash3_end", 1);
                player.ui.number_active_timer--;
                PlayerPrefs.Save();

                if (player.ui.number_active_timer == 0)
                {
                    for (int i = 0; i < lvl13_pc_flash.doors_activator.Length; i++)
                    {
                        lvl13_pc_flash.doors_activator[i].enabled = true;
                        
                    }

                }
                lvl13_pc_flash.base_timer.SetActive(false);
                break;
            case 4:
                PlayerPrefs.SetInt("lvl13_flash4_end", 1);
                player.ui.number_active_timer--;
                PlayerPrefs.Save();

                if (player.ui.number_active_timer == 0)
                {
                    for (int i = 0; i < lvl13_pc_flash.doors_activator.Length; i++)
                    {
                        lvl13_pc_flash.doors_activator[i].enabled = true;
                        
                    }

                }
                lvl13_pc_flash.base_timer.SetActive(false);
                break;
            case 5:
                PlayerPrefs.SetInt("lvl13_flash5_end", 1);
                player.ui.number_active_timer--;
                PlayerPrefs.Save();

                if (player.ui.number_active_timer == 0)
                {
                    for (int i = 0; i < lvl13_pc_flash.doors_activator.Length; i++)
                    {
                        lvl13_pc_flash.doors_activator[i].enabled = true;
                        
                    }

                }
                lvl13_pc_flash.base_timer.SetActive(false);
                break;
            case 6:
                PlayerPrefs.SetInt("lvl13_flash6_end", 1);

                player.ui.number_active_timer--;
                PlayerPrefs.Save();

                if (player.ui.number_active_timer == 0)
                {
                    for (int i = 0; i < lvl13_pc_flash.doors_activator.Length; i++)
                    {
                        lvl13_pc_flash.doors_activator[i].enabled = true;
                        
                    }

                }
                lvl13_pc_flash.base_timer.SetActive(false);
                break;
            default:
                break;
        }
        // Runs after the switch for every number, including the default case, and before this
        // object is destroyed.
        player.ui.set_flashes();
        Destroy(gameObject);
    }

    /// <summary>
    /// Also hides player.ui.timer1 immediately, before the wait, and then follows the card pattern
    /// with the lvl13_hard_end flag.
    /// </summary>
    private IEnumerator actionlvl13211()
    {
        player.ui.close_panel_action();
        player.ui.timer1.SetActive(false);
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl13_hard_end", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }

    private IEnumerator actionlvl1411()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl13_hard_get", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }

    private IEnumerator actionlvl1412()
    {
        yield return new WaitForSeconds(5);

    }

    private IEnumerator actionlvl1711()
    {
        player.ui.close_panel_action();
        myalert.SetActive(false);
        canvas_key_pickup.SetActive(true);
        panel_enter.SetActive(false);
        panel_kart.SetActive(true);
        src.clip = snd_pick;
        src.Play();
        yield return new WaitForSeconds(5);
        player.ui.open_panel_action();
        canvas_key_pickup.SetActive(false);

        PlayerPrefs.SetInt("lvl17_ahrom", 1);

        PlayerPrefs.Save();
        Destroy(gameObject);

    }
}
