/*
 * A four-character code lock: entering the trigger shows its canvas, openpanel moves the player to
 * pos_player behind a dedicated camera, keypad calls edit currect, and ck compares it with goal. A
 * correct code opens the circle, then the door two seconds later, and action saves progress in
 * PlayerPrefs under a key chosen by nm_action. At load, check reads the key for the same nm_action
 * so an already solved box opens straight away. solved stops the sequence from running twice.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class safe_box_library_ctrl : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;

    public GameObject pos_player;
    public GameObject alert;
    public GameObject cam;
    public GameObject canvas_pickup_object;
    public GameObject canvas_safebox_library;
    public GameObject panel_enter;
    public GameObject panel_pass;
    public AudioSource src;
    public AudioClip snd_type;
    public AudioClip snd_correct;
    public AudioClip snd_mistake;
    public AudioClip snd_circle;
    public AudioClip snd_door_open;

    public BoxCollider key_activator;
    public Animator anim_door;
    public Animator anim_circle;

    public string goal;
    public string currect;
    public Text viewver;
    public int nm_action;
    public bool solved;

        public string tags = "Player";

    // Start is called before the first frame update
    void Start()
    {
        check();
    }

    /// <summary>
    /// nm_action 0, 1 and 2 read kit1, kit3 and circle1, the keys action writes for the same case;
    /// any other value opens nothing, and a missing key reads as 0 and leaves the box closed.
    /// </summary>
    public void check()
    {
        switch (nm_action) {
            case 0:
                if (PlayerPrefs.GetInt("lvl_7_3_kit1") == 1)
                {
                    alert.SetActive(false);
                    anim_door.SetTrigger("open");
                    key_activator.enabled = false ;
                }
                break;
            case 1:
                if (PlayerPrefs.GetInt("lvl_7_3_kit3") == 1)
                {
                    alert.SetActive(false);
                    anim_door.SetTrigger("open");
                    key_activator.enabled = false;
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("lvl_7_3_circle1") == 1)
                {
                    alert.SetActive(false);
                    anim_door.SetTrigger("open");
                    key_activator.enabled = false;
                }
                break;
        }
    }

    /// <summary>
    /// Needs player, which OnTriggerStay assigns.
    /// </summary>
    public void openpanel()
    {
        cam.SetActive(true);
        player.cam.SetActive(false);
        player.transform.position = pos_player.transform.position;
        player.transform.rotation = pos_player.transform.rotation;
        panel_enter.SetActive(false);
        panel_pass.SetActive(true);
        player.ui.close_panel_action();
        player.iseecutsce = true;

    }

    public void close_panel()
    {

        player.cam.SetActive(true);
        cam.SetActive(false);
        panel_enter.SetActive(true);
        panel_pass.SetActive(false);
        player.ui.open_panel_action();
        player.iseecutsce = false;
    }

    public void addchar(string m)
    {
        src.clip = snd_type;
        src.Play();
            // The typing sound plays first and is replaced by the mistake sound when four
            // characters are already entered.
            if (currect.Length < 4)
            {
                currect += m;
            viewver.text = currect;

            }
            else
            {
                src.clip = snd_mistake;
                src.Play();
                Debug.Log("cnat");
            }
        
    }

    public void delchar()
    {
        src.clip = snd_type;
        src.Play();
        if (currect.Length > 0)
        {
            currect = currect.Remove(currect.Length - 1);
            viewver.text = currect;
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            Debug.Log("cnat");
        }
    }
    /// <summary>
    /// A match keeps currect and shows Correct; a mismatch clears currect but leaves Error
    /// displayed until the next key.
    /// </summary>
    public void ck()
    {
        if (currect == goal)
        {
            viewver.text = "Correct";
            if (!solved)
            {
                StartCoroutine(actiondelay_start_action());
            }
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            viewver.text = "Error";
            currect = string.Empty;
        }
    }

    /// <summary>
    /// The circle opens at once and the door after 2 s; the zero wait defers the camera switch to
    /// the next frame.
    /// </summary>
    IEnumerator actiondelay_start_action()
    {
        solved = true;
        src.clip = snd_correct;
        src.Play();
        key_activator.enabled = false;
        canvas_safebox_library.SetActive(false);
        anim_circle.SetTrigger("open");
        yield return new WaitForSeconds(2f);
        anim_door.SetTrigger("open");
        yield return new WaitForSeconds(0);
        player.cam.SetActive(true);
        cam.SetActive(false);
        action();
    }

    /// <summary>
    /// Control returns to the player only here, 2 s after the pickup canvas appears.
    /// </summary>
    IEnumerator delay_show_canvas()
    {
        canvas_pickup_object.SetActive(true); 
        src.clip = snd_circle;
        src.Play();
        yield return new WaitForSeconds(2f);
        canvas_pickup_object.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
    }

    /// <summary>
    /// Case 1 sets both kit2 and kit3, and check reads kit3 for the same case.
    /// </summary>
    public void action()
    {
        switch (nm_action) {
            case 0:
                StartCoroutine(delay_show_canvas());
                PlayerPrefs.SetInt("lvl_7_3_kit1", 1);
                PlayerPrefs.Save();
                break;
            case 1:
                StartCoroutine(delay_show_canvas());
                PlayerPrefs.SetInt("lvl_7_3_kit2", 1);
                PlayerPrefs.SetInt("lvl_7_3_kit3", 1);
                PlayerPrefs.Save();
                break;
            case 2:
                StartCoroutine(delay_show_canvas());
                PlayerPrefs.SetInt("lvl_7_3_circle1", 1);
                PlayerPrefs.Save();
                break;

        }
        alert.SetActive(false);
    }


    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                canvas_safebox_library.SetActive(true);
                player = col.GetComponent<charcontroller>();
                }
         
        }
    }

    /// <summary>
    /// Needs player to have been set by OnTriggerStay, since close_panel and the camera switch use
    /// it.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            close_panel();
        



            canvas_safebox_library.SetActive(false);
            player.cam.SetActive(true);
            cam.SetActive(false);
            player.ui.open_panel_action();
        }
    }
}
