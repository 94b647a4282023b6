/*
 * Runs a three-step combination dial. Button handlers turn the dial one eighth at a time, and a
 * coroutine animates each turn. After the animation, the turn's direction and resting position are
 * checked against three stored goals in order. A correct third step plays a cutscene that triggers
 * the door animator and sets have_key on the linked door. The trigger callbacks show the prompt
 * canvas and capture the player, whose UI, camera and audio the other methods use, so the player
 * must enter the trigger first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class safebox_ctrl : MonoBehaviour
{
    public GameObject panel_enter, panel_safebox;
    public charcontroller player;

    public GameObject canvas_safe_box;
    public door_ghofl_ctrl lvl4_go_to_5_door;
    public GameObject movable;
    public BoxCollider safebox_activator;

    public GameObject alert;

    public GameObject cam_safebox;
    public GameObject pos_player;
    public Animator door;

    public AudioSource src;
    public AudioClip snd_open,snd_act, snd_chk, snd_miss;
    public string tags = "Player";
    public bool is_opened;
    /// <summary>
    /// Set while a turn coroutine runs; turn_left and turn_right ignore input while it is true, so
    /// move and the dial's angle stay in step.
    /// </summary>
    public bool rotating;
    /// <summary>
    /// Current dial position, kept in 0..7 by wrapping. Each step is 45 degrees, so eight steps
    /// make a full turn.
    /// </summary>
    public float move;

    /// <summary>
    /// Dial positions that chknumber compares with move after a turn, one for each of the three
    /// steps.
    /// </summary>
    public float first_act_goal;
    public float secend_act_goal;
    public float third_act_goal;

    /// <summary>
    /// Required direction for each step: true means the step must end with turn_right, false with
    /// turn_left.
    /// </summary>
    public bool first_act_right;
    public bool secend_act_right;
    public bool third_act_right;

    /// <summary>
    /// Progress flags, set in order; chknumber picks its stage from which of them are true.
    /// </summary>
    public bool first;
    public bool secend;
    public bool third;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void open_panel_safebox()
    {
        player.ui.close_panel_action();
        panel_enter.SetActive(false);
        panel_safebox.SetActive(true);
    }
    public void close_panel_safebox()
    {
        player.iseecutsce = false;
        player.ui.open_panel_action();
        panel_enter.SetActive(true);
        panel_safebox.SetActive(false);
    }

    public void turn_left()
    {
        if (!rotating)
        {
            move--;
            // Wraps below zero: a left turn from position 0 gives -1, which becomes 7.
            if (move < 0)
            {
                move = 7;
            }
            StartCoroutine(action_left());
        }
    }
    public void turn_right()
    {
        if (!rotating)
        {
            move++;
            if (move > 7)
            {
                move = 0;
            }
            StartCoroutine(action_right());
        }
    }

    IEnumerator action_left()
    {
        turn_act_snd();
        rotating = true;
        // Forty-five rotations of one degree, 0.01 seconds apart, turn the dial 45 degrees, which
        // matches one step of move.
        for(int i = 0; i > -45; i--)
        {
            yield return new WaitForSeconds(0.01f);
            movable.transform.Rotate(0, 0, -1);
        }
        // The check runs only after the animation and uses the move value already updated by
        // turn_left; input is unlocked afterwards.
        chknumber(false);
        rotating = false;
    }
    IEnumerator action_right()
    {
        turn_act_snd();
        rotating = true;
        // Same 45-step loop as action_left; only the sign of the rotation differs.
        for (int i = 0; i > -45; i--)
        {
            yield return new WaitForSeconds(0.01f);
            movable.transform.Rotate(0, 0, 1);
        }
        chknumber(true);
        rotating = false;
    }

    /// <summary>
    /// Checks one finished turn. In stage one, a wrong direction or position does nothing. In
    /// stages two and three, a wrong direction resets progress and plays the miss sound, while the
    /// right direction at a wrong position keeps progress, so the player can keep turning. Each
    /// success returns at once, so one turn advances at most one stage. Once third is set, no stage
    /// matches and further turns do nothing.
    /// </summary>
    public void chknumber(bool right)
    {
        if (first == false && secend == false && third == false)
        {
            if (first_act_right == true)
            {
                if (right == true)
                {
                    if (move == first_act_goal)
                    {
                        first = true;
                        correct();
                        return;
                    }
                }
            }
            else 
            {
                if (right == false)
                {
                    if (move == first_act_goal)
                    {
                        first = true;
                        correct();
                        return;
                    }
                }
            }
        }
        // Example: first is done at move 3 and the second goal is 5 turning left. Six left turns
        // pass 2, 1, 0, 7 and 6, then set second at 5; a right turn before that clears first and
        // second.
        if (first == true && secend == false && third == false)
        {
            if (secend_act_right == true)
            {
                if (right == true)
                {
                    if (move == secend_act_goal)
                    {
                        secend = true;
                        correct();
                        return;
                    }
                }
                else
                {
                    first = false;
                    secend = false;
                    mistake();
                    return;
                }
            }
            else
            {
                if (right == false)
                {
                    if (move == secend_act_goal)
                    {
                        secend = true;
                        correct();
                        return;
                    }
                }
                else
                {
                    first = false;
                    secend = false;
                    mistake();
                    return;
                }
            }
        }
        // A wrong direction here clears all three flags; success also starts the opening cutscene.
        if (first == true && secend == true && third == false)
        {
            if (third_act_right == true)
            {
                if (right == true)
                {
                    if (move == third_act_goal)
                    {
                        third = true;
                        correct();
                        Debug.Log("solve in");
                        solve_puzzle();
                        return;
                    }
                }
                else
                {
                    first = false;
                    secend = false;
                    third = false;
                    mistake();
                    return;
                }
            }
            else
            {
                if (right == false)
                {
                    if (move == third_act_goal)
                    {
                        third = true;
                        correct();
                        solve_puzzle();
                        return;
                    }
                }
                else
                {
                    first = false;
                    secend = false;
                    third = false;
                    mistake();
                    return;
                }
            }
        }
    }

    public void turn_act_snd()
    {
        if (src != null)
        {
            src.clip = snd_act;
            src.Play();
        }
    }
    public void mistake()
    {
        if (player != null)
        {
            // The miss sound plays on the player's dialogue source rather than on src, so it
            // depends on player having been captured by the trigger.
            player.src_dialuge.clip = snd_miss;
            player.src_dialuge.Play();
        }
    }
    public void correct()
    {
        if (src != null)
        {
            src.clip = snd_chk;
            src.Play();
        }
    }
    public void solve_puzzle()
    {
        if (src != null)
        {
            src.clip = snd_open;
            src.Play();
        }
        StartCoroutine(cinematic_safebox());
    }
    IEnumerator cinematic_safebox()
    {
        // Places the player at pos_player and switches from the player's camera to the safe-box
        // camera while the door's open trigger plays.
        player.gameObject.transform.position = pos_player.transform.position;
        player.gameObject.transform.rotation = pos_player.transform.rotation;
        cam_safebox.SetActive(true);
        player.cam.SetActive(false);
        door.SetTrigger("open");
        // After three seconds, control returns to the player's camera and UI.
        yield return new WaitForSeconds(3);
        player.cam.SetActive(true);
        cam_safebox.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        alert.SetActive(false);
        // Disables the activator collider and hides the alert and both panels before granting
        // have_key to the linked door.
        safebox_activator.enabled = false;
        panel_enter.SetActive(false);
        panel_safebox.SetActive(false);
        lvl4_go_to_5_door.have_key = true;
    }

    public void action_save()
    {
        
    }

    private void OnTriggerStay(Collider col)
    {
        // is_opened latches, so the canvas is shown and the player captured once per stay;
        // OnTriggerExit clears it so the next entry repeats this.
        if (col.gameObject.tag == tags && is_opened == false)
        {
            is_opened = true;
            canvas_safe_box.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_safe_box.SetActive(false);
        }
    }
}
