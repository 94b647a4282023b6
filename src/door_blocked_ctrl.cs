/*
 * Handles a locked door that can be inspected once. While an object tagged tags stays in the
 * trigger, the shared canvas is shown once per entry, cv_door_ctrl is pointed at this door, and
 * its check or lock button is shown according to is_checked. check_it plays snd_lock every time.
 * On the first call it also sets is_checked and swaps the buttons, so later visits show only the
 * lock button.
 */
using UnityEngine;

public class door_blocked_ctrl : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;
    public bool is_checked;
    public GameObject canvas_door_lock;
    public canvas_door_locked_ctrl cv_door_ctrl;
    public GameObject btn_check;
    public GameObject btn_lock;
    public AudioSource src;
    public AudioClip snd_lock;

    public string tags = "Player";
    // Use this for initialization
    void Start()
    {

    }

    public void check_it()
    {

        if (is_checked)
        {
            src.clip = snd_lock;
            src.Play();
        }
        else
        {
            is_checked = true;
            cv_door_ctrl.btn_check.SetActive(false);
            cv_door_ctrl.btn_lock.SetActive(true);
            src.clip = snd_lock;
            src.Play();
        }

    }
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags && !is_opened)
        {
            is_opened = true;
            canvas_door_lock.SetActive(true);
            // Points the canvas controller at this door each time the canvas opens here, so its
            // buttons act on this instance.
            cv_door_ctrl.door_ctrl = this;
            if (is_checked)
            {
                cv_door_ctrl.btn_check.SetActive(false);
                cv_door_ctrl.btn_lock.SetActive(true);
            }
            else
            {
                cv_door_ctrl.btn_check.SetActive(true);
                cv_door_ctrl.btn_lock.SetActive(false);
            }
            player = col.GetComponent<charcontroller>();

        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_door_lock.SetActive(false);
        }
    }
}
