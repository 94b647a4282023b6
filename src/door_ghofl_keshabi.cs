/*
 * Runs a door mechanism that needs a circle item, with state kept in PlayerPrefs flags. check()
 * restores that state and, once four flags are all set, enables next_door's activator and gives
 * next_door its key. open() moves the player to pos_player, records the visit and plays one of two
 * cutscenes. Without the circle, show_empty only opens the outer door and gives control back. With
 * the circle, put_enum places it, raises the keshab door, disables this activator and calls
 * check() again. is_play stops a second cutscene from starting while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class door_ghofl_keshabi : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;
    public GameObject canvas_keshab;
    public GameObject panel_enter;
    public GameObject cam;
    public GameObject cam2;
    public GameObject circle;
    public GameObject pos_player;
    public Animator self_door_anim, keshab_door_anim;
    public BoxCollider self_activator , next_door_activator;
    public door_ghofl_ctrl next_door;
    public AudioSource src;
    public AudioClip snd_need_key;
    public AudioClip snd_put_circle;
    public AudioClip snd_keshab_up;
    public bool is_play;
    public bool have_circle;
    public string tags = "Player";

    void Start()
    {
        check();
    }

    /// <summary>
    /// check() only turns things on and never resets any flag or object, so calling it again is
    /// harmless.
    /// </summary>
    public void check()
    {
        if (PlayerPrefs.GetInt("lvl_7_3_circle1") == 1 )
        {
            have_circle = true;
        }

        if (PlayerPrefs.GetInt("keshabilvl7_chekced") == 1)
        {
            self_door_anim.SetBool("open", true);
        }

        if (PlayerPrefs.GetInt("lvl7_circle_door_puted") == 1)
        {
            keshab_door_anim.SetBool("open", true);
            next_door_activator.enabled = true;
            circle.SetActive(true);
            self_activator.enabled = false;
        }

        // All four saved flags must equal 1. One of them, "lvl_7_2_pc4", is never written in this
        // class.
        if (PlayerPrefs.GetInt("lvl_7_2_pc4") == 1 && PlayerPrefs.GetInt("lvl7_circle_door_puted") == 1 && PlayerPrefs.GetInt("keshabilvl7_chekced") == 1 && PlayerPrefs.GetInt("lvl_7_3_circle1") == 1 )
        {
            next_door_activator.enabled = true;
            next_door.have_key = true;

        }
    }

    public void open()
    {
        // check() runs before "keshabilvl7_chekced" is saved, so the four-flag unlock can only
        // happen in the check() call at the end of put_enum.
        check();
        PlayerPrefs.SetInt("keshabilvl7_chekced" , 1);
        PlayerPrefs.Save();
        // The player is snapped to pos_player before the cutscene so the cutscene camera frames a
        // fixed pose.
        player.transform.position = pos_player.transform.position;
        player.transform.rotation = pos_player.transform.rotation;
        if (have_circle)
        {
            if (!is_play)
                StartCoroutine(put_enum());
        }
        else
        {
            // The need-key sound starts together with the cutscene. Both are skipped while another
            // cutscene is playing.
            if (!is_play)
            {
                StartCoroutine(show_empty());
                src.clip = snd_need_key;
                src.Play();
            }
        }
    }

    /// <summary>
    /// Timeline: the player camera and UI are swapped out, the outer door opens at 0.5s, and
    /// control returns at 2.0s. The canvas comes back so the player can try again.
    /// </summary>
    IEnumerator show_empty()
    {
        is_play = true;
        canvas_keshab.SetActive(false);
        cam.SetActive(true);
        player.cam.SetActive(false);
        player.ui.close_panel_action();
        player.iseecutsce = true;
        yield return new WaitForSeconds(.5f);
        self_door_anim.SetBool("open", true);
        yield return new WaitForSeconds(1.5f);
        player.cam.SetActive(true);
        cam.SetActive(false);
        player.ui.open_panel_action();
        player.iseecutsce = false;
        canvas_keshab.SetActive(true);
        is_play = false;
    }

    IEnumerator put_enum()
    {
        canvas_keshab.SetActive(false);
        is_play = true;
        // The "placed" flag is saved at the start, so a reload during the 3s sequence still
        // restores the placed state through check().
        PlayerPrefs.SetInt("lvl7_circle_door_puted", 1);
        PlayerPrefs.Save();
        cam.SetActive(true);
        player.cam.SetActive(false);
        player.ui.close_panel_action();
        player.iseecutsce = true;
        yield return new WaitForSeconds(.5f);
        self_door_anim.SetBool("open", true);
        yield return new WaitForSeconds(1.5f);
        circle.SetActive(true);
        src.clip = snd_put_circle;
        src.Play();
        yield return new WaitForSeconds(1f);
        keshab_door_anim.SetBool("open", true);
        src.clip = snd_keshab_up;
        src.Play();
        player.cam.SetActive(true);
        cam.SetActive(false);
        player.ui.open_panel_action();
        player.iseecutsce = false;
        // The activator and canvas are switched off, so this door cannot show its prompt again in
        // this scene.
        self_activator.enabled = false;
        canvas_keshab.SetActive(false);
        is_play = false;
        next_door_activator.enabled = true;
        // Runs after the flag save, so next_door gets have_key here if the other three flags are
        // already set.
        check();
    }
    void OnTriggerStay(Collider col)
    {

        if (col.gameObject.tag == tags)
        {
            if (is_opened == false)
            {
                is_opened = true;
                canvas_keshab.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }
        }

    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_keshab.SetActive(false);
        }
    }
}
