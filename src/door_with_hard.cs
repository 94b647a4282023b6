/*
 * Runs a door interaction from a trigger zone. Entering with the configured tag shows the door
 * canvas and captures the player. Calling open() plays a short cutscene through a separate camera.
 * If a PlayerPrefs flag is set, it shows the hidden object and starts loading the next level;
 * otherwise it plays a locked sound and hands control back. in_act stops a new sequence from
 * starting while one is running.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ArabicSupport;
public class door_with_hard : MonoBehaviour
{
 
    public charcontroller player;

    /// <summary>
    /// Set on the first stay frame so the canvas and player lookup happen once per entry rather
    /// than every frame.
    /// </summary>
    public bool is_opened;
    public bool in_act;
    public GameObject cam_hard;
    public GameObject hard;
    public loading_next_lvl loading;
    public GameObject canvas_door;
    public BoxCollider door_activator;
    public AudioSource src;
    public AudioClip snd_open;
    public AudioClip snd_need_key;
    public bool have_key;
    public string tags = "Player";
    // Start is called before the first frame update
    void Start()
    {
        check();
    }
    public void check()
    {
        // A value of exactly 1 unlocks the door; a missing key reads as 0.
        if (PlayerPrefs.GetInt("lvl13_hard_end") == 1)
        {
            have_key = true;
        }
    }
    public void open()
    {
        if (!in_act)
        {
            // The flag is read again here so that one set after Start still unlocks the door.
            check();
            if (have_key)
            {
                action_open();
            } else
            {
                action_lock();
            }
        }
    }
    public void action_open()
    {
        StartCoroutine(put_hard());
    }
    IEnumerator put_hard()
    {
        // in_act stays true on this path, so open() is ignored from here on.
        in_act = true;
        cam_hard.SetActive(true);
        player.cam.SetActive(false);
        canvas_door.SetActive(false);
        player.ui.close_panel_action();
        player.iseecutsce = true;
        yield return new WaitForSeconds(0.5f);
        src.clip = snd_open;
        src.Play();
        hard.SetActive(true);
        yield return new WaitForSeconds(1);
        player.cam.SetActive(true);
        cam_hard.SetActive(false);
        loading.Starter();
    }
    public void action_lock()
    {
        StartCoroutine(show_empty_hard());
    }
    IEnumerator show_empty_hard()
    {
        in_act = true;
        cam_hard.SetActive(true);
        player.cam.SetActive(false);
        canvas_door.SetActive(false);
        player.ui.close_panel_action();
        player.iseecutsce = true;
        src.clip = snd_need_key;
        src.Play();
        yield return new WaitForSeconds(1.5f);
        player.cam.SetActive(true);
        cam_hard.SetActive(false);
        player.ui.open_panel_action();
        player.iseecutsce = false;
        canvas_door.SetActive(true);
        // in_act is cleared last, so open() can run again only after the camera, panel and canvas
        // are restored.
        in_act = false;
    }

    void OnTriggerStay(Collider col)
    {

        if (col.gameObject.tag == tags && !is_opened)
        {
            is_opened = true;
            canvas_door.SetActive(true);
            // The player captured here is the one open() and both coroutines act on.
            player = col.GetComponent<charcontroller>();
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_door.SetActive(false);
        }
    }
}
