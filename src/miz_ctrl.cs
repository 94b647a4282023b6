/*
 * Runs a desk interaction. Entering a trigger tagged with tags shows canvas_miz. open_panel_kilid
 * puts the player into a cutscene camera and plays the kesho animation with sounds before showing
 * panel_kelid. open_panel_neveshte then swaps to panel_neveshte, and close_panel_magazine restores
 * control and calls addkey. addkey disables the activator, sets door.have_key and writes
 * PlayerPrefs flags. At Start, check reads the "lvl11_2_key_herasat" flag so the alert and
 * activator stay off in later sessions. The panel methods use the player reference that
 * OnTriggerStay fills in, so the player must have entered the trigger first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class miz_ctrl : MonoBehaviour
{
    [SerializeField] public charcontroller player;
    public bool is_opened;
    public GameObject canvas_miz;
    public GameObject panel_enter;
    public GameObject panel_kelid;
    public GameObject panel_neveshte;
    public AudioSource src;
    public AudioClip snd_pick_kilid;
    public AudioClip snd_pick_neveshte;
    public AudioClip snd_open_kesho;
    public BoxCollider activator;
    public GameObject alert;
    public door_ghofl_ctrl door;
    public string tags = "Player";
    public Animator anim_kesho;
    public GameObject neveshte;
    public GameObject kilid;
    public GameObject cam_kesho;
    public GameObject pos_player;
    void Start()
    {
        check();
    }

    public void check()
    {
        if(PlayerPrefs.GetInt("lvl11_2_key_herasat") == 1)
        {
            alert.SetActive(false);
            activator.enabled = false;
        }
    }

    public void open_panel_kilid()
    {
        // Snapping to the position and rotation of pos_player lines the player up with the
        // cam_kesho view before that camera replaces player.cam.
        player.transform.position = pos_player.transform.position;
        player.transform.rotation = pos_player.transform.rotation;

        panel_enter.SetActive(false);

        cam_kesho.SetActive(true);
        player.cam.SetActive(false);
        player.iseecutsce = true;
        alert.SetActive(false);
        

        player.ui.close_panel_action();

        // The coroutine keeps running after this method returns, so panel_kelid appears about one
        // second later.
        StartCoroutine(play_with_delay());
        
    }


    IEnumerator play_with_delay()
    {
        anim_kesho.SetTrigger("open");

        src.clip = snd_open_kesho;
        src.Play();
        // The one-second wait lets the open sound and animation play before the kilid object is
        // hidden and panel_kelid is shown.
        yield return new WaitForSeconds(1);
        src.clip = snd_pick_kilid;
        src.Play();
        kilid.SetActive(false);
        panel_kelid.SetActive(true);
        panel_enter.SetActive(false);

    }

    public void open_panel_neveshte()
    {

        src.clip = snd_pick_neveshte;
        src.Play();
        neveshte.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        panel_kelid.SetActive(false);
        panel_neveshte.SetActive(true);
    }
    public void close_panel_magazine()
    {
        player.iseecutsce = false;
        player.ui.open_panel_action();
        canvas_miz.SetActive(false);
        player.cam.SetActive(true);
        cam_kesho.SetActive(false);
        // Closing always grants the key and saves both flags, whichever panel the player reached.
        addkey();

    }
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
           // is_opened stops the canvas from being shown again on every physics step while the
           // player stays inside. OnTriggerExit clears it.
           if(!is_opened)
            {
                is_opened = true;
                canvas_miz.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }

        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_miz.SetActive(false);
        }
    }

    public void addkey()
    {
        activator.enabled = false;
        canvas_miz.SetActive(false);
        door.have_key = true;
        PlayerPrefs.SetInt("lvl11_2_key_herasat", 1);
        PlayerPrefs.SetInt("lvl11_info_saat1", 1);
        PlayerPrefs.Save();
    }
}
