/*
 * Runs a tabar pickup sequence for a tagged player standing in the trigger. Staying in the trigger
 * opens canvas_tabar and stores that collider's charcontroller, and leaving hides the canvas.
 * check snaps the player to pos_player_tabar. With have_key it plays a timed cutscene that saves
 * progress flags and gives the tabar to the player. Without the key it plays a two-second camera
 * shot and a need-key sound. Both coroutines hide the action panel and player camera and set
 * iseecutsce while running, and restore them at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tabar_ctrl : MonoBehaviour {
    public charcontroller player;
    public bool is_opened;
    public GameObject canvas_tabar,cam_circle,cam_shishe,circle,tabar;
    public Transform pos_player_tabar;
    public GameObject alert;
    public Animator anim_shishe;
    public BoxCollider activator;
    public string tags="Player";

    public AudioSource src;
    public AudioClip snd_needkey, snd_put_circle, snd_down_shishe, snd_pickup;

    public bool have_key;
	// Use this for initialization
	void Start () {
	}

    public void check()
    {

        // player is whichever charcontroller OnTriggerStay last stored, so check needs that
        // collider to have entered first.
        player.transform.position = pos_player_tabar.position;
        player.transform.rotation = pos_player_tabar.transform.rotation;

        if (have_key)
        {
            // Turning off the activator collider and the canvas keeps check from being reached
            // again during the sequence; after a pickup they stay off.
            activator.enabled = false;
            canvas_tabar.SetActive(false);

            StartCoroutine(action());

        }
        else
        {

            // The coroutine has already run up to its first wait when the sound starts.
            StartCoroutine(show_empty());
            src.clip = snd_needkey;
            src.Play();
        }
    }

    IEnumerator show_empty()
    {
        activator.enabled = false;
        canvas_tabar.SetActive(false);

        alert.SetActive(false);
        player.ui.close_panel_action();
        player.iseecutsce = true;
        cam_circle.SetActive(true);

        player.cam.SetActive(false);
        
        // After 2 seconds every change is undone, so the player can come back once they hold the
        // key.
        yield return new WaitForSeconds(2f);
        activator.enabled = true;
        canvas_tabar.SetActive(true);

        alert.SetActive(true);

        player.cam.SetActive(true);
        cam_circle.SetActive(false);

        player.ui.open_panel_action();
        player.iseecutsce = false;
    }
    IEnumerator action()
    {
        // Flags are saved before any waiting, so they persist even if the sequence is cut short.
        PlayerPrefs.SetInt("lvl11_1_1_tabar", 1);
        PlayerPrefs.SetInt("tabar_show", 1);
        PlayerPrefs.Save();
        alert.SetActive(false);
        player.ui.close_panel_action();
        player.iseecutsce = true;
        cam_circle.SetActive(true);

        player.cam.SetActive(false);

        // Timeline from here: the circle appears at 1 s, the glass camera takes over at 2 s,
        // "down" plays at 2.2 s, and the tabar is picked up and control returned at 3.7 s.
        yield return new WaitForSeconds(1f);

        if (snd_put_circle != null)
        {
            src.clip = snd_put_circle;
            src.Play();
        }
        circle.SetActive(true);
        

        yield return new WaitForSeconds(1f);
        cam_shishe.SetActive(true);

        cam_circle.SetActive(false);

        yield return new WaitForSeconds(0.2f);
        if (snd_down_shishe != null)
        {
            src.clip = snd_down_shishe;
            src.Play();
        }
        anim_shishe.SetBool("down", true);

        yield return new WaitForSeconds(1.5f);
        if (snd_pickup != null)
        {
            src.clip = snd_pickup;
            src.Play();
        }
        tabar.SetActive(false);
        player.get_tabar();

        player.cam.SetActive(true);
        cam_shishe.SetActive(false);


 

        player.ui.open_panel_action();
        player.iseecutsce = false;

        player.get_tabar();
        player.show_tabar();
    }

    private void OnTriggerStay(Collider col)
    {
        // OnTriggerStay fires every physics step; is_opened keeps it from reopening the canvas and
        // fetching the controller again.
        if (col.gameObject.tag == tags && is_opened == false)
        {
            is_opened = true;
            canvas_tabar.SetActive(true);

            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_tabar.SetActive(false);

        }
    }
}
