/*
 * One fuse tile in a grid, with links to its four neighbours, a selector highlight and a
 * quarter-turn counter that is compared with goal_turn. A turn rotates the transform by 90
 * degrees, wraps turn into the range 0 to 3 and asks my_ctrl to recheck the whole puzzle. A move
 * hands the selection to a neighbour, or plays the mistake sound when that link is empty.
 */
using UnityEngine;

public class fuse_movement : MonoBehaviour
{
    public fuse_ctrl my_ctrl;

    /// <summary>
    /// A null link means no move in that direction.
    /// </summary>
    public fuse_movement up;
    public fuse_movement down;
    public fuse_movement left;
    public fuse_movement right;



    // Start is called before the first frame update
    void Start()
    {
    }


    public GameObject selector;


    public void selected()
    {
        selector.SetActive(true);
    }

    public void deselected()
    {
        selector.SetActive(false);
    }

    /// <summary>
    /// After any turn call, turn is between 0 and 3, so a goal_turn outside that range never
    /// matches in chkanswer.
    /// </summary>
    public int turn;
    public int goal_turn;

    public void turn_left()
    {
        transform.Rotate(0, -90, 0);
        // Example: turn 0 turned left becomes -1 and wraps to 3.
        turn--;
        if (turn < 0)
        {
            turn = 3;
        }

        my_ctrl.chkanswer();
    }

    public void turn_right()
    {
        transform.Rotate(0, 90, 0);
        turn++;
        if (turn > 3)
        {
            turn = 0;
        }

        my_ctrl.chkanswer();
    }

    /// <summary>
    /// The neighbour is stored in my_ctrl before this tile deselects, so the next input goes to the
    /// neighbour.
    /// </summary>
    public void go_left()
    {
        if (left != null)
        {
            my_ctrl.fuse_selected = left;
            deselected();
            my_ctrl.fuse_selected.selected();
            my_ctrl.correct();
        }
        else
        {
            my_ctrl.cant();
        }
    }

    public void go_right()
    {
        if (right != null)
        {
            my_ctrl.fuse_selected = right;
            deselected();
            my_ctrl.fuse_selected.selected();
            my_ctrl.correct();
        }
        else
        {
            my_ctrl.cant();
        }
    }
    public void go_up()
    {
        if (up != null)
        {
            my_ctrl.fuse_selected = up;
            deselected();
            my_ctrl.fuse_selected.selected();
            my_ctrl.correct();
        }
        else
        {
            my_ctrl.cant();
        }
    }

    public void go_down()
    {
        if (down != null)
        {
            my_ctrl.fuse_selected = down;
            deselected();
            my_ctrl.fuse_selected.selected();
            my_ctrl.correct();
        }
        else
        {
            my_ctrl.cant();
        }
    }
}
