/*
 * Plays a scripted sequence when the player uses this object, then loads another scene. The
 * trigger callbacks show the prompt canvas and capture the player. open starts the cinematic
 * coroutine, which relies on that player, so the trigger must have fired first. The coroutine
 * disables a related puzzle activator and mutes snd_manager. It then moves the player and switches
 * between three cameras and several objects on fixed delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class samsunet_ctrl : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;
    public GameObject canvas_samsunet;
    public GameObject panel_enter;
    public string tags = "Player";
    /// <summary>
    /// Set at the start of the cinematic, before its first wait, so further open calls are ignored;
    /// nothing here clears it.
    /// </summary>
    public bool play;

    public Animator anim;
    public ParticleSystem poisen;

    public GameObject cam, cam2;
    public Animator cam2_anim;
    public GameObject pos_cam, pos_cam_end;

    public Transform pos_base,pos;
    public int number_mission;




    public GameObject gheyb;
    public GameObject zombie;
    public GameObject rooh;
    public Animator rooh_anim;

    public GameObject dokhtar_raghs;
    public GameObject camera3;
    public Animator cam3anim;

    public GameObject render, render2;

    public GameObject alert;

    // parvande puzzle
    public GameObject parvande_alert;
    public BoxCollider parvande_Activator;
    public AudioSource snd_manager;
    public AudioSource src;
    public AudioClip snd_giji;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void open()
    {
        if (play == false)
        {
            alert.SetActive(false);
            StartCoroutine(cinematic());
        }
    }
    IEnumerator cinematic()
    {
        parvande_Activator.enabled = false;
        parvande_alert.SetActive(false);
        play = true;
        player.lazer.SetActive(false);
        player.injured = false;
        player.ui.close_panel_action();
        canvas_samsunet.SetActive(false);
        anim.SetTrigger("open");
        // Mutes snd_manager so snd_giji plays alone; nothing here restores the volume before the
        // scene change.
        snd_manager.volume = 0;
        src.clip = snd_giji;
        src.Play();
        yield return new WaitForSeconds(0.7f);

        poisen.Play();
        cam.SetActive(true);
        player.cam.SetActive(false);
        // The player stands at pos_base while cam shows the opening, then moves to pos when cam2
        // takes over.
        player.gameObject.transform.position = pos_base.position;
        player.gameObject.transform.rotation = pos_base.rotation;
        yield return new WaitForSeconds(2);
        cam2.SetActive(true);
        cam.SetActive(false);
        player.gameObject.transform.position = pos.position;
        player.gameObject.transform.rotation = pos.rotation;
        yield return new WaitForSeconds(0.3f);

        // The poison animation runs for six seconds while iseecutsce is set and the action UI is
        // closed.
        player.anim.SetBool("poisen", true);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        panel_enter.SetActive(false);
        cam2_anim.SetBool("run", true);
        yield return new WaitForSeconds(6);
        player.anim.SetBool("poisen", false);
        gheyb.SetActive(false);
        render.SetActive(false);
        render2.SetActive(false);
        dokhtar_raghs.SetActive(true);
        yield return new WaitForSeconds(3);
        camera3.SetActive(true);
        cam2.SetActive(false);
        cam3anim.SetBool("run", true);
        yield return new WaitForSeconds(5);
        dokhtar_raghs.SetActive(false);
        rooh.SetActive(true);
        yield return new WaitForSeconds(2);
        rooh_anim.SetBool("run", true);
        yield return new WaitForSeconds(3);
        // Loads build index 10 about 22 seconds after open (0.7 + 2 + 0.3 + 6 + 3 + 5 + 2 + 3).
        UnityEngine.SceneManagement.SceneManager.LoadScene(10);

    }


    private void OnTriggerStay(Collider col)
    {
        // Same latch as the safe box: the canvas is shown and the player captured once per stay,
        // and OnTriggerExit resets it.
        if (col.gameObject.tag == tags && is_opened == false)
        {
            is_opened = true;
            canvas_samsunet.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_samsunet.SetActive(false);
        }
    }
}
