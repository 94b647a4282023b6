/*
 * Handles a locked door that either opens or plays a lock sound, depending on have_key.
 * door_karti_timer and door_ghofl_keshabi set have_key to true from outside. When opened, the door
 * either hides its prompt and calls loading.Starter() to move to the next level, or animates both
 * halves. Before the halves open, it can break three chain objects on a timer and make the player
 * use and show the axe. The player reference comes only from OnTriggerStay, so paths that touch
 * player need the player to have entered the trigger first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class door_ghofl_ctrl : MonoBehaviour
{
    public GameObject zanjirbase1;
    public GameObject zanjirbase2;
    public GameObject zanjirbase3;

    public charcontroller player;
    public loading_next_lvl loading;
    public GameObject canvas_lock_door;
    public BoxCollider door_ctrl_colider;
    public Animator door1, door2;
    public AudioSource src;
    public AudioClip snd_open;
    public AudioClip snd_lock;
    public bool is_opened;
    public bool its_go_to_next;
    public bool have_zanjir;
    public bool need_tabar;
    public bool have_key;
    public string tags = "Player";

    void Start()
    {
           
    }

    private void Update()
    {
      
    }

    public void open()
    {
        // have_key is never set in this class; it stays at its Inspector value until another
        // component sets it.
        if(have_key)
        {
            action_open1();
        }
        else
        {
            action_lock();
        }
    }

    public void action_open1()
    {        
        if (src != null)
        {
            src.clip = snd_open;
            src.Play();
        }
        door_ctrl_colider.enabled = false;
        canvas_lock_door.SetActive(false);
        // The level hand-off skips the chain, axe and door animations completely.
        if (its_go_to_next)
        {
            player.ui.close_panel_action();
            door_ctrl_colider.enabled = false;
            canvas_lock_door.SetActive(false);
            loading.Starter();
        }
        else
        {
            if (have_zanjir)
            {
                zanjer_action();
            }
            if (need_tabar)
            {
                player.use_tabar();
                player.show_tabar();
            }
            door1.SetBool("play", true);
            door2.SetBool("play", true);
        }
    }

    public void zanjer_action()
    {
        StartCoroutine(zanjirtimer_break());
    }

    /// <summary>
    /// The chain parts are destroyed 0.1s, 0.5s and 0.9s after the coroutine starts, one piece at a
    /// time.
    /// </summary>
    IEnumerator zanjirtimer_break()
    {
        yield return new WaitForSeconds(.1f);
        Destroy(zanjirbase1);
        yield return new WaitForSeconds(.4f);
        Destroy(zanjirbase2);
        yield return new WaitForSeconds(.4f);
        Destroy(zanjirbase3);
    }

    public void action_lock()
    {
        // The lock clip does not restart while the source is still playing, so repeated presses
        // cannot cut it off mid-sound.
        if (src != null && !src.isPlaying)
        {
            src.clip = snd_lock;
            src.Play();
        }

    }
    void OnTriggerStay(Collider col)
    {
      
        if (col.gameObject.tag == tags)
        {  
            // Same entry latch as the other doors: the canvas and the player lookup run once per
            // stay, and the latch resets on exit.
            if (is_opened == false)
            {
                is_opened = true;
                canvas_lock_door.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }
        }

    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_lock_door.SetActive(false);
        }
    }
}
