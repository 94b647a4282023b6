/*
 * Handles a trigger-zone door driven by Animator triggers. open() plays the lock sound and logs a
 * message when have_key is false. Otherwise it disables the activator, hides the prompt and fires
 * the door's "open" trigger. If have_dastgire is set, both handle animators fire first and the
 * door follows after 1s. have_key is never changed in this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class door_taki_animated : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;
    public bool have_key;
    public bool have_dastgire;
    public GameObject canvas_door;
    public BoxCollider door_activator;
    public Animator door_anim;
    public Animator dastgire1_anim, dastgire2_anim;
    public AudioSource src;
    public AudioClip snd_open;
    public AudioClip snd_lock;
    public string tags = "Player";

    void Start()
    {

    }
    

    public void open()
    {
        if (have_key)
        {
            action_open();
        }
        else
        {
            action_lock();
        }
    }

    public void action_open()
    {
        // The activator is disabled before any animation, so the door cannot be opened twice even
        // during the 1s handle delay.
        door_activator.enabled = false;
        canvas_door.SetActive(false);
        if (have_dastgire)
        {
            StartCoroutine(open_with_delay());
        }
        else
        {
            if (src != null)
            {
                src.clip = snd_open;
                src.Play();
            }
            door_anim.SetTrigger("open");
        }
    }
    IEnumerator open_with_delay()
    {
        dastgire1_anim.SetTrigger("open");
        dastgire2_anim.SetTrigger("open");
        // The 1s wait lets both handles turn before the open sound plays and the door swings.
        yield return new WaitForSeconds(1f);
        if (src != null)
        {
            src.clip = snd_open;
            src.Play();
        }
        door_anim.SetTrigger("open");
    }

    public void action_lock()
    {
        if (src != null)
        {
            src.clip = snd_lock;
            src.Play();
        }

        Debug.Log("locked,need key");
    }

    void OnTriggerStay(Collider col)
    {

        if (col.gameObject.tag == tags)
        {
            // Entry latch: the canvas and the player lookup happen once per stay and reset in
            // OnTriggerExit.
            if (is_opened == false)
            {
                is_opened = true;
                canvas_door.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }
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
