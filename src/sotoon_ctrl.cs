/*
 * Runs a puzzle of turnable columns, with the selected column set by that column's own trigger.
 * open and close swap the player's camera and panels for that column's, and the turn buttons
 * forward to it. Each finished turn calls chk_answer, and puzzle_solved_action ends the puzzle
 * once every column matches its goal.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class sotoon_ctrl : MonoBehaviour
{
    public door_animated_controller door_with_key;
    public sotoon_movement selected_sotoon;
    public sotoon_movement[] list_sotoon;
    public GameObject[] sotton_alerts;
    public GameObject panel_enter, panel_turn;
    public bool puzzle_solved;
    public  soton_with_cricle circle;
    // Start is called before the first frame update
    void Start()
    {

    }

 
    /// <summary>
    /// Moves the player to the selected column's pos and swaps the player camera and action panel
    /// for the column camera and turn panel.
    /// </summary>
    public  void open()
    {
        selected_sotoon.player.reset_for_cinematic();
        selected_sotoon.player.iseecutsce = true;

        selected_sotoon.player.gameObject.transform.position = selected_sotoon.pos.position;
        selected_sotoon.player.ui.close_panel_action();
        selected_sotoon.player.cam.SetActive(false);

        selected_sotoon.mycam.SetActive(true);

        panel_enter.SetActive(false);
        panel_turn.SetActive(true);
    }
    public void close()
    {
        selected_sotoon.player.iseecutsce = false;
        selected_sotoon.player.ui.open_panel_action();
        selected_sotoon.player.cam.SetActive(true);

        selected_sotoon.mycam.SetActive(false);

        panel_enter.SetActive(true);
        panel_turn.SetActive(false);
        selected_sotoon.player.reset_for_cinematic();
        selected_sotoon.player.changecamera_pos_normal();
    }

    public void turn_right()
    {
        if(!puzzle_solved)
        selected_sotoon.turn_right();
    }
    public void turn_left()
    {
        if (!puzzle_solved)
            selected_sotoon.turn_left();
    }
    /// <summary>
    /// The puzzle is solved only when every column's move equals its goal_move, so an empty
    /// list_sotoon counts as solved at once.
    /// </summary>
    public void chk_answer()
    {
        int acomulator = 0;
        for (int i = 0; i < list_sotoon.Length; i++)
        {
            if (list_sotoon[i].move == list_sotoon[i].goal_move)
            {
                acomulator++;
            }
        }
        if (acomulator >= list_sotoon.Length)
        {
            puzzle_solved = true;
            puzzle_solved_action();
        }
    }
    public void puzzle_solved_action()
    {
  
        for (int i = 0; i < sotton_alerts.Length; i++)
        {
            sotton_alerts[i].SetActive(false);
        }

        close();
        // close has just re-enabled panel_enter, so both panels are hidden again to leave no way
        // back into the puzzle.
        panel_turn.SetActive(false);
        panel_enter.SetActive(false);
        for (int i = 0; i < list_sotoon.Length; i++)
        {
            list_sotoon[i].activator.enabled=false;
        }
        selected_sotoon.player.reset_for_cinematic();
        selected_sotoon.player.changecamera_pos_normal();
        circle.open_kilid();



        Debug.Log("solved");
        
    }
}
