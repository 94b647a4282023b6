/*
 * Handles a one-time door opened from a trigger zone. While a "Player"-tagged collider stays
 * inside the zone, the prompt canvas is shown and that collider's charcontroller is stored. open()
 * hides the prompt and alert, disables the activator, plays the sound if a clip is set and starts
 * the "play" animation. It also saves the "lvl18_door_felezi" flag, so Start() disables the alert
 * and activator again on later loads.
 */
using UnityEngine;

public class door_felezi_ctrl : MonoBehaviour
{
    public charcontroller player;
    public GameObject ui_canvas;
    public bool is_opened;
    public BoxCollider activator;
    public GameObject alert;
    public AudioSource src;
    public AudioClip snd;
    public Animator anim;
    public string tags = "Player";


    private void Start()
    {
        if(PlayerPrefs.GetInt("lvl18_door_felezi")==1)
        {
            disbale();
        }
    }

    public void open()
    {
        disbale();
        if (snd != null)
        {
            src.clip = snd;
            src.Play();
        }        
        ui_canvas.SetActive(false);
        anim.SetBool("play",true);
        // The flag is saved only after the door is opened, so a scene reload before opening leaves
        // the door usable.
        PlayerPrefs.SetInt("lvl18_door_felezi" , 1);
        PlayerPrefs.Save();
    }
    public void disbale()
    {
        alert.SetActive(false);
        activator.enabled = false;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            // is_opened works as a latch for each entry: the canvas and the GetComponent lookup
            // run on the first stay frame only, and OnTriggerExit clears the latch.
            if (is_opened == false)
            {
                is_opened = true;
                ui_canvas.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }

        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            ui_canvas.SetActive(false);
        }
    }
}
