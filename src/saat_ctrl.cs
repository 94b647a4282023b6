/*
 * Lets the player, inside a trigger, switch to a dedicated camera and turn two dials in 30-degree
 * steps while each dial's index wraps through 0 to 11. The action flag lets only one turn animate
 * at a time, and pl.check() runs after each turn completes. open and close swap between this
 * camera and the player's and toggle the player's cutscene flag; the player reference itself comes
 * from OnTriggerStay, so that must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class saat_ctrl : MonoBehaviour
{

    public charcontroller player;
    public bool is_opened;
    public GameObject canvas_saat;
    public cv_saat_controller cv;

    public BoxCollider activator;
    public GameObject movable_hour;
    public GameObject movable_minutes;
    public AudioSource src;
    public AudioClip snd_rotate;

    public GameObject cam;
    public GameObject alert;
    public pelak pl;
    public bool action;

    /// <summary>
    /// Dial index 0 to 11; turning right past 11 gives 0, turning left past 0 gives 11.
    /// </summary>
    public int move_hour;
    public int goal_move_hour;

    public int move_min;
    public int goal_move_min;

    public string tags = "Player";



    void Start()
    {
        
    }


    public void open()
    {
        cam.SetActive(true);
        player.cam.SetActive(false);
        player.ui.close_panel_action();
        player.iseecutsce = true;

    }


    public void turn_right_hour()
    {
        if (!action)
        {

            move_hour++;
            if (move_hour > 11)
            {
                move_hour = 0;
            }

            // The index changes before the animation, so it already holds the new value when the
            // turn finishes.
            StartCoroutine(action_right_hour());
        }
    }

    public void turn_left_hour()
    {
        if (!action)
        {
            move_hour--;
            if (move_hour < 0)
            {
                move_hour = 11;
            }

            StartCoroutine(action_left_hour());
        }
    }

   

    IEnumerator action_left_hour()
    {
        action = true;
        // Thirty 1-degree steps, each after at least 0.01 s, make one 30-degree turn; twelve turns
        // make a full circle, matching the 0 to 11 wrap.
        for (int a = 0; a > -30; a--)
        {
            yield return new WaitForSeconds(0.01f);
            movable_hour.transform.Rotate(0, 0, -1);
        }
        pl.check(); 
        action = false;

    }

    IEnumerator action_right_hour()
    {
        action = true;
        for (int a = 0; a > -30; a--)
        {
            yield return new WaitForSeconds(0.01f);
            movable_hour.transform.Rotate(0, 0, 1);
        }
        
        pl.check();
        action = false;

    }


    public void turn_right_min()
    {
        if (!action)
        {

            move_min++;
            if (move_min > 11)
            {
                move_min = 0;
            }
            StartCoroutine(action_right_min());

        }

    }


    public void turn_left_min()
    {
        if (!action)

        {
            move_min--;
            if (move_min < 0)
            {
                move_min = 11;
            }
            StartCoroutine(action_left_min());

        }

    }

    IEnumerator action_left_min()
    {
        action = true;
        for (int a = 0; a > -30; a--)
        {
            yield return new WaitForSeconds(0.01f);
            movable_minutes.transform.Rotate(0, 0, -1);
        }
        pl.check();
        action = false;

    }

    IEnumerator action_right_min()
    {
        action = true;
        for (int a = 0; a > -30; a--)
        {
            yield return new WaitForSeconds(0.01f);
            movable_minutes.transform.Rotate(0, 0, 1);
        }
        pl.check();
        action = false;

    }



    public void close()
    {
        canvas_saat.SetActive(false);
        player.cam.SetActive(true);
        cam.SetActive(false);
        player.ui.open_panel_action();
        player.iseecutsce = false;
    }
    


    /// <summary>
    /// Fires every physics step while inside; is_opened limits the setup to once per entry.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                canvas_saat.SetActive(true);
                cv.saat = this;
                cv.panel_enter.SetActive(true);
                cv.panel_work.SetActive(false);
                player = col.GetComponent<charcontroller>();
            }
         
        }
    }

    /// <summary>
    /// Resets is_opened so re-entry shows the canvas again, but cameras are only switched back by
    /// close.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_saat.SetActive(false);
            
        }
    }

}
