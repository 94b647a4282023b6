/*
 * One turnable column: while the tagged player is in its trigger it shows ui_canvas and makes
 * itself the controller's selected column. Each turn steps move through 0 to 3, animates a quarter
 * turn of movable, then asks the controller to check the answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sotoon_movement : MonoBehaviour
{
    public sotoon_ctrl my_ctrl;

    public AudioSource src;
    public AudioClip snd_turn;

    public GameObject movable, mycam;
    
    public bool is_opened;
    public bool used;

    public BoxCollider activator;
    public string tags = "Player";
    public Transform pos;
    public charcontroller player;
    public GameObject ui_canvas;
    public bool action;
    public int move, goal_move;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void turn_right()
    {
        // action stays true while a rotation runs, so presses during an animation are ignored and
        // move keeps pace with the visible rotation.
        if (!action)
        {
            move = move + 1;
            // Wraps the value, so a move of 3 turned right becomes 0 and a move of 0 turned left
            // becomes 3.
            if (move > 3)
            {
                move = 0;
            }
            StartCoroutine(action_right());
        }
    }

    public void turn_left()
    {
        if (!action)
        {
            move = move - 1;
            if (move < 0)
            {
                move = 3;
            }
            StartCoroutine(action_left());
        }
    }
    IEnumerator action_left()

    {
        action = true;
        int i = 0;
        src.clip = snd_turn;
        src.Play();
        // The loop makes 90 one-degree steps, each after at least 0.01 seconds, giving a 90 degree
        // turn before the answer is checked.
        while (i > -90)
        {
            yield return new WaitForSeconds(0.01f);

            movable.transform.Rotate(0, -1f, 0);
            i--;
        }
        my_ctrl.chk_answer();
        action = false;
    }

    IEnumerator action_right()
    {
        action = true;
        int i = 0;
        src.clip = snd_turn;
        src.Play();
        while (i > -90)
        {
            yield return new WaitForSeconds(0.01f);

            movable.transform.Rotate(0,  1f, 0);
            i--;
        }
        my_ctrl.chk_answer();
        action = false;
    }


    private void OnTriggerStay(Collider col)
    {

        if (col.gameObject.tag == tags)
        {
            // is_opened keeps this setup from repeating on every physics step the player stays
            // inside, and OnTriggerExit clears it.
            if (!is_opened)
            {
                is_opened = true;
                ui_canvas.SetActive(true);
                player = col.GetComponent<charcontroller>();
                my_ctrl.selected_sotoon = this;
            }
           


        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            ui_canvas.SetActive(false);
        }
    }
}
