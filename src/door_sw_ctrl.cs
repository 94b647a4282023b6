/*
 * Drives a breach door for the SWAT team. A starter door begins the mission in Start(): it can
 * play a trailer with the game music muted, then auto_play types intro text, sends each team
 * member to a pos_swat_left slot and returns control after fixed waits. chk_all_ready calls
 * start_bang_clear once the first four swat_ready entries are all true. That either leaves the
 * level through a scene load, possibly after an elevator opens, or runs go_go_go: a door-opening
 * animation, optional gas, opening the doors and sending members to room positions. All door
 * motion goes through RotateMe, whose is_used flag blocks the opening methods while a rotation
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class door_sw_ctrl : MonoBehaviour
{
    public room_pos room_pos_left , room_pos_right;  
    public Transform door_left , door_right;
    /// <summary>
    /// RotateMe uses these as absolute local Y angles in degrees, not offsets. hit_right flips them
    /// to negative values.
    /// </summary>
    public float angle_door_tiny_left, angle_door_open_left, angle_door_tiny_right, angle_door_open_right;
    public bool is_opened_tiny , is_opened , is_used , is_block;
    public GameObject[] pos_swat_left , pos_swat_right;
    public GameObject[] pos_room_left , pos_room_right;
    public GameObject[] pos_target_left , pos_target_right;   
    public swat_ai_controler[] swat_team;    
    /// <summary>
    /// chk_all_ready reads indices 0 to 3, so this array needs at least four entries.
    /// </summary>
    public bool[] swat_ready;
    public bool hit_left ,  hit_right;
    public bool door_taki;
    public bool vorodi;
    public bool dangeros_vorodi;
    public bool use_gas;
    //------------------------------
    public bool is_starter;
    public bool have_trailer;
    public float delay_trailer;
    public tps_swat_controller player;
    public GameObject base_trailer;
    public GameObject ui_cinematic;
    public AudioSource snd_mngr_game;
    public bool is_exit_door;
    public bool is_asansor;
    public bool door_with_cinematic;
    public asansor asansor_ref;
    public bool asansor_opened;
    public float delay_asansor;
    public int nm_mission;
    //-----------------------
    float volume_tmp;
    // ------------------------
    public bool have_type_start;
    public AudioSource src_type;
    public AudioClip[] snd_type;
    public float letterPause = 0.1f;
    YieldInstruction fadeInstruction = new YieldInstruction();
    public swat_trailer trailer;

    /// <summary>
    /// Only a starter door does anything at startup. Other doors wait for chk_all_ready or their
    /// open methods.
    /// </summary>
    void Start()
    {
        if (is_starter)
        {
            player = FindObjectOfType<tps_swat_controller>();
            player.ui.close_panel_action();
            player.ui.cutescne_ui.SetActive(true);
            player.ui.anim_border_cutescene.SetBool("play", true);
            if (have_trailer)
            {
                player.ui.img_fade.gameObject.SetActive(true);
                StartCoroutine(pl_trailer());
            }
            else
            {
                StartCoroutine(auto_play());
            }
        }
    }
    /// <summary>
    /// The loop runs Length + 1 times, so the text grows from empty to the full string. For
    /// example, "abc" shows "", "a", "ab", "abc", with letterPause after each step and a random
    /// click per step unless mute is set.
    /// </summary>
    IEnumerator type_txt(GameObject txt_obj , Text txt , string matn, float delay_start, bool mute)
    {
        yield return new WaitForSeconds(delay_start);
        txt_obj.SetActive(true);
        string currenttxt = string.Empty;

        for (int i = 0; i < (matn.Length + 1); i++)
        {
            currenttxt = matn.Substring(0, i);
            txt.text = currenttxt;
            if (!mute)
            {              
                src_type.clip = snd_type[UnityEngine.Random.Range(0, snd_type.Length)];
                src_type.Play();
            }

            yield return new WaitForSeconds(this.letterPause);
        }
    }
    /// <summary>
    /// Alpha is overwritten from 0 up to 1 over fadeTime after the delay. With fadeTime 4, alpha is
    /// 0.25 after 1s. Clamp01 keeps the last frame at 1.
    /// </summary>
    IEnumerator FadeIn(Image image, float fadeTime, float delay)
    {
        yield return new WaitForSeconds(delay);
        float elapsedTime = 0.0f;
        Color c = image.color;
        while (elapsedTime < fadeTime)
        {
            yield return fadeInstruction;
            elapsedTime += Time.deltaTime;
            c.a = Mathf.Clamp01(elapsedTime / fadeTime);
            image.color = c;
        }
    }

    /// <summary>
    /// The mirror of FadeIn: alpha goes from 1 down to 0. With fadeTime 4, alpha is 0.75 after 1s.
    /// </summary>
    IEnumerator FadeOut(Image image, float fadeTime, float delay)
    {
        yield return new WaitForSeconds(delay);
        float elapsedTime = 0.0f;
        Color c = image.color;
        while (elapsedTime < fadeTime)
        {
            yield return fadeInstruction;
            elapsedTime += Time.deltaTime;
            c.a = 1f - Mathf.Clamp01(elapsedTime / fadeTime);
            image.color = c;
        }
    }
    /// <summary>
    /// Mutes the game music for the trailer and calls skip_cinematic after delay_trailer, so a
    /// natural end and a skip follow the same path.
    /// </summary>
    IEnumerator pl_trailer()
    {
        base_trailer.SetActive(true);
        ui_cinematic.SetActive(true);
        volume_tmp = snd_mngr_game.volume;
        snd_mngr_game.volume = 0;
        yield return new WaitForSeconds(delay_trailer);
        ui_cinematic.SetActive(false);
        base_trailer.SetActive(false);
        skip_cinematic();        
    }
    public void skip_cinematic()
    {
        // Stops pl_trailer if skip_cinematic was called early, so the trailer cannot finish later
        // and start auto_play a second time.
        StopAllCoroutines();
        ui_cinematic.SetActive(false);
        base_trailer.SetActive(false);               
        StartCoroutine(auto_play());
    }
    IEnumerator auto_play()
    {
        // <---------  type intro text for mission1 -------->
        if (have_type_start)
        {
            if (player == null) { player = FindObjectOfType<tps_swat_controller>(); }

            player.ui.img_fade.gameObject.SetActive(true);

            // The fade waits 5s and lasts 4s, ending at 9s, inside the 10s wait below. The second
            // text starts typing 2s after the first.
            StartCoroutine(FadeOut(player.ui.img_fade, 4, 5f));
            StartCoroutine(type_txt(player.ui.txt_police1.gameObject, player.ui.txt_police1, "چند سال قبل تر", 0, false));
            player.ui.img_line1.SetActive(true);
            StartCoroutine(type_txt(player.ui.txt_police2.gameObject, player.ui.txt_police2, "سرقت بانک اطمينان ساعت 10:00", 2f, false));
            yield return new WaitForSeconds(10);
        }

        if (player == null) { player = FindObjectOfType<tps_swat_controller>(); }
        player.src_dialuge.clip = player.snd_go_and_clear[0];
        player.src_dialuge.Play();
        // Each member i is sent to pos_swat_left[i], so pos_swat_left needs at least as many
        // entries as the team has members.
        swat_ai_controler[] tmpteam = player.team(this);
        swat_team = tmpteam;
        for (int i = 0; i < tmpteam.Length; i++)
        {
            tmpteam[i].go_to_pos_and_ready(pos_swat_left[i].transform, i, this);
        }
        // Timeline after the order is given: after 13s, movement returns in cinematic mode. After
        // 2s more the border animation is switched off, and after 2s more the cutscene UI is
        // hidden and normal control and UI return.
        yield return new WaitForSeconds(13);
        player.iseecutsce = false;
        player.is_move_cinematic = true;
        yield return new WaitForSeconds(2f);
        player.ui.anim_border_cutescene.SetBool("play", false);
        yield return new WaitForSeconds(2f);
        player.ui.cutescne_ui.SetActive(false);
        player.is_move_cinematic = false;
        player.ui.open_panel_action();
        // <--------   block each rooms based on hit_right or hit_left  ------------->
        if (hit_right)
        {
            StartCoroutine(RotateMe(door_right, Vector3.up * 0f, 1f));
            StartCoroutine(RotateMe(door_left, Vector3.up * 0f, 1f));
        }
        else
        {
            StartCoroutine(RotateMe(door_right, Vector3.up * 0f, 1f));
            StartCoroutine(RotateMe(door_left, Vector3.up * 0f, 1f));
        }
        // Music is restored in ten steps 0.3s apart, 3s in all. For example, volume_tmp 0.8 gives
        // a step of 0.08 from 0 back to 0.8.
        if (have_trailer) // clear sound cutscene
        {
            yield return new WaitForSeconds(0f);
            float step = volume_tmp / 10;
            for (int i = 0; i < 10; i++)
            {
                yield return new WaitForSeconds(0.3f);
                snd_mngr_game.volume = snd_mngr_game.volume + step;

            }
        }
    }
    /// <summary>
    /// A tiny opening is skipped while any rotation runs or after a full open. It does not set
    /// is_opened, so a full open can still follow.
    /// </summary>
    public void open_left_tiny()
    {
        if (is_used == false)
        {
            if (is_opened == false)
            {
                if (hit_right)
                    StartCoroutine(RotateMe(door_left, Vector3.up * angle_door_tiny_left * -1, 1f));
                else
                {
                    Debug.Log("sss");
                    StartCoroutine(RotateMe(door_left, Vector3.up * angle_door_tiny_left * 1, 1f));
                }
            }
        }
    }
    /// <summary>
    /// A full open sets is_opened, after which every opening method on this door does nothing.
    /// </summary>
    public void open_left_all()
    {
        if (is_used == false)
        {
            if (is_opened == false)
            {
                if (hit_right)
                    StartCoroutine(RotateMe(door_left, Vector3.up * angle_door_open_left * -1, 1f));
                else
                    StartCoroutine(RotateMe(door_left, Vector3.up * angle_door_open_left * 1, 1f));
                is_opened = true;

            }
        }
    }
    public void open_right_tiny()
    {
        if (is_used == false)
        {
            if (is_opened == false)
            {
                if (hit_right)
                    StartCoroutine(RotateMe(door_right, Vector3.up * angle_door_tiny_right * -1, 1f));
                else
                    StartCoroutine(RotateMe(door_right, Vector3.up * angle_door_tiny_right * 1, 1f));
            }
        }
    }
    public void open_right_all()
    {
        if (is_used == false)
        {
            if (is_opened == false)
            {
                if (hit_right)
                    StartCoroutine(RotateMe(door_right, Vector3.up * angle_door_open_right * -1, 1f));
                else
                    StartCoroutine(RotateMe(door_right, Vector3.up * angle_door_open_right * 1, 1f));
                is_opened = true;
            }
        }
    }
    /// <summary>
    /// Both doors start rotating in the same frame. Each RotateMe sets is_used itself.
    /// </summary>
    public void open_two_door_same()
    {
        if (is_used == false)
        {
            if (is_opened == false)
            {
                if (hit_right)
                {
                    StartCoroutine(RotateMe(door_right, Vector3.up * angle_door_open_right * -1, 1f));
                    StartCoroutine(RotateMe(door_left, Vector3.up * angle_door_open_left * -1, 1f));
                }
                else
                {
                    StartCoroutine(RotateMe(door_right, Vector3.up * angle_door_open_right * 1, 1f));
                    StartCoroutine(RotateMe(door_left, Vector3.up * angle_door_open_left * 1, 1f));
                }
                is_opened = true;
            }
        }
    }
    /// <summary>
    /// Slerps from the current local rotation toward Euler(byAngles), with t growing by deltaTime /
    /// inTime each frame. is_used is true during the turn.
    /// </summary>
    IEnumerator RotateMe(Transform obj, Vector3 byAngles, float inTime)
    {
        is_used = true;
        var fromAngle = obj.localRotation;
        var toAngle = Quaternion.Euler(byAngles);
        for (var t = 0f; t < 1; t += Time.deltaTime / inTime)
        {
            obj.localRotation = Quaternion.Slerp(fromAngle, toAngle, t);
            yield return null;
        }
        is_used = false;
    }

    /// <summary>
    /// Only the first four flags are checked. A team of a different size still needs exactly these
    /// four entries to be true.
    /// </summary>
    public void chk_all_ready()
    {
        if (swat_ready[0] == true && swat_ready[1] == true && swat_ready[2] && swat_ready[3])
        {
            start_bang_clear();
        }
    }
    /// <summary>
    /// Routes: an elevator exit opens once, guarded by asansor_opened, then loads the next scene. A
    /// cinematic exit runs go_go_go. A plain exit loads at once. Any other door runs go_go_go.
    /// </summary>
    public void start_bang_clear()
    {
        if (is_exit_door == true)
        {
            if (is_asansor == true)
            {
                if (asansor_opened == false)
                {
                    StartCoroutine(delay_go_to_next());
                }
            }
            else if (door_with_cinematic == true)
            {
                StartCoroutine(go_go_go());
            }
            else
            {
                go_to_next();
            }
        }
        else
        {
            StartCoroutine(go_go_go());
        }
    }
    IEnumerator go_go_go()
    {
        // Member 1 plays the door-opening animation (gun off, then open_door for 1.55s) only at a
        // non-vorodi, still-closed door with no enemy seen. This needs at least two team members.
        if (vorodi == false  && is_opened == false &&  swat_team[1].have_enemy == false)
        {
            
            // <--------  door open if not have clear sound ------------>
            swat_team[1].anim.SetBool("gun_off", true);
            yield return new WaitForSeconds(1.4f);
            swat_team[1].anim.SetBool("open_door", true);
            yield return new WaitForSeconds(1.55f);
            swat_team[1].anim.SetBool("open_door", false);

        }
        if (door_with_cinematic == true)
        {
            trailer.play_it();
        }
        // With gas at a non-vorodi door, the door is cracked open first: left if hit_left,
        // otherwise right, or left for a single door (door_taki).
        if (use_gas == true)
        {
            if (vorodi == false)
            {
                if (hit_left)
                {
                    open_left_tiny();
                }
                else
                {
                    if (door_taki == false)
                        open_right_tiny();
                    else
                        open_left_tiny();
                }
            }
        }
        // <--------  open for clear sound ------------>
        if (vorodi == true && dangeros_vorodi == true || vorodi == true && use_gas == true)
        {
            if (swat_team[0].have_enemy == false)
            {

                swat_team[0].aresting = true;
                swat_team[0].anim.SetBool("aresting", true);
                swat_team[0].anim.SetBool("smoke_room", true);
                yield return new WaitForSeconds(1f);
                swat_team[0].anim.SetBool("aresting", false);
                yield return new WaitForSeconds(6);
                swat_team[0].aresting = false;
            }
        }
        else if (vorodi == false && use_gas == true)
        {
            if (swat_team[0].have_enemy == false)
            {
                swat_team[0].aresting = true;
                swat_team[0].anim.SetBool("aresting", true);
                swat_team[0].anim.SetBool("smoke_room", true);
                yield return new WaitForSeconds(1f);
                swat_team[0].anim.SetBool("aresting", false);
                yield return new WaitForSeconds(6);
                swat_team[0].aresting = false;
            }
        }
        // <----------------------------------------------->
        //  start_bang and clear room
        // The small opening may still be turning (is_used); the full open waits for it.
        while (is_used) yield return null;
        // A single door opens fully on the left. A double door opens both halves, but only at a
        // non-vorodi door.
        if (door_taki == false)
        {
            if(vorodi == false)
                open_two_door_same();           
        }
        else
        {
            open_left_all();
        }
        // Without gas, the team waits 5s before entering at a starter door or any non-vorodi door.
        // Gas doors already spent 7s in the smoke sequence.
        if (use_gas == false)
        {
            if (is_starter == true)
            {
                yield return new WaitForSeconds(5);
            }
            else if (vorodi == false)
            {
                yield return new WaitForSeconds(5);
            }
        }

        // Member i goes to pos[i] and looks at targets[i], with a 0.1s gap between members. If
        // both hit flags are true, the right-room loop runs second and overrides the left-room
        // orders.
        if (hit_left == true)
        {
            for (int i = 0; i < swat_team.Length; i++)
            {
                swat_team[i].go_to_pos(room_pos_left.pos[i].transform.position);
                swat_team[i].pos_alert = room_pos_left.pos[i].transform.position;
                swat_team[i].target_look_point = room_pos_left.targets[i].transform.position;
                swat_team[i].alert = true;
                yield return new WaitForSeconds(0.1f);

            }
        }
        if (hit_right == true)
        {
            for (int i = 0; i < swat_team.Length; i++)
            {
                swat_team[i].go_to_pos(room_pos_right.pos[i].transform.position);
                swat_team[i].pos_alert = room_pos_right.pos[i].transform.position;
                swat_team[i].target_look_point = room_pos_right.targets[i].transform.position;
                swat_team[i].alert = true;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
    /// <summary>
    /// nm_mission is used as a build index for SceneManager.LoadScene.
    /// </summary>
    public void go_to_next()
    {
        SceneManager.LoadScene(nm_mission);
    }
    /// <summary>
    /// asansor_opened is set before the wait, so another ready check during delay_asansor cannot
    /// open the elevator again.
    /// </summary>
    IEnumerator delay_go_to_next()
    {
        asansor_ref.open();
        asansor_opened = true;        
        yield return new WaitForSeconds(delay_asansor);
        go_to_next();
    }
}
