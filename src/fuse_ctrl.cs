/*
 * Runs a rotating-fuse puzzle. A Player-tagged collider in the trigger shows the canvas,
 * open_panel_puzzle switches to the fuse camera, and the input methods forward to whichever
 * fuse_movement is in fuse_selected. Each fuse turn calls back into chkanswer, which lights
 * list_goal_fuse in order up to the first wrong fuse. When every fuse matches, solve_puzzle opens
 * the door, saves lvl_3_1_fuse and destroys the canvas. Start reads that key on later loads to
 * keep the alert hidden.
 */
using UnityEngine;

public class fuse_ctrl : MonoBehaviour
{
    /// <summary>
    /// Both trigger callbacks compare against this tag; no other collider opens or closes the
    /// canvas.
    /// </summary>
    public string tags = "Player";

    /// <summary>
    /// This is the fuse that receives turns and moves, and the fuse_movement navigation methods
    /// replace it, so it must be set before open_panel_puzzle or starter runs.
    /// </summary>
    public fuse_movement fuse_selected;

    /// <summary>
    /// chkanswer checks these in array order, and lighting stops at the first mismatch.
    /// </summary>
    public fuse_movement[] list_goal_fuse;

    public AudioSource src;
    public AudioClip action;
    public AudioClip mistake;
    public AudioClip solved;

    public charcontroller player;

    public GameObject ui_canvas;

    public uictrl ui_main;

    /// <summary>
    /// This is a latch for OnTriggerStay so the canvas is shown and player is captured once per
    /// stay; OnTriggerExit clears it.
    /// </summary>
    public bool is_opened;

    private void Start()
    {
        // A stored 1 means the puzzle was solved earlier; a missing key reads as 0 and leaves the
        // alert as it is.
        if (PlayerPrefs.GetInt("lvl_3_1_fuse") == 1)
        {
            alert.SetActive(false);
        }
    }

    #region panel and cams
    public bool used;


    public GameObject alert;

    public GameObject cam_fuze;
    public GameObject cam_main;
    public GameObject cam_door;

    public GameObject panel_enter;
    public GameObject panel_puzzle;

    public GameObject pos_player;

    public void open_panel_puzzle()
    {
        // The player is snapped to pos_player and reset before the cutscene flag is set, then the
        // fuse camera replaces the main one and the current fuse shows its selector.
        player.gameObject.transform.position = pos_player.transform.position;
        player.gameObject.transform.rotation = pos_player.transform.rotation;
        player.reset_for_cinematic();
        player.iseecutsce = true;
        ui_main.close_panel_action();
        panel_enter.SetActive(false);
        panel_puzzle.SetActive(true);
        cam_fuze.SetActive(true);
        cam_main.SetActive(false);
        fuse_selected.selected();
        alert.SetActive(false);
    }

    /// <summary>
    /// This reverses the camera and panel swap and shows the alert again; the player stays where
    /// pos_player put it.
    /// </summary>
    public void close_panle_puzzle()
    {
        player.iseecutsce = false;
        cam_main.SetActive(true);
        cam_fuze.SetActive(false);
        ui_main.open_panel_action();
        panel_enter.SetActive(true);
        panel_puzzle.SetActive(false);
        alert.SetActive(true);
    }

    /// <summary>
    /// This only swaps cameras and highlights the current fuse, without moving the player or
    /// changing panels.
    /// </summary>
    public void starter()
    {
        cam_fuze.SetActive(true);
        cam_main.SetActive(false);
        fuse_selected.selected();
    }

    #endregion




    /// <summary>
    /// The fuse's own turn runs chkanswer; the action sound is played before it, so a solving turn's
    /// solved sound is not cut off.
    /// </summary>
    public void turn_left()
    {
        correct();

        fuse_selected.turn_left();
    }

    public void turn_right()
    {
        correct();

        fuse_selected.turn_right();
    }



    public void select_left()
    {
        fuse_selected.go_left();
    }

    public void select_right()
    {
        fuse_selected.go_right();

    }

    public void select_up()
    {
        fuse_selected.go_up();
    }

    public void select_down()
    {
        fuse_selected.go_down();
    }


    /// <summary>
    /// fuse_movement calls this when a move has no neighbour in that direction.
    /// </summary>
    public void cant()
    {
        src.clip = mistake;
        src.Play();
    }

    /// <summary>
    /// Setting clip and calling Play restarts the one shared source, so a later Play on src
    /// replaces this sound.
    /// </summary>
    public void correct()
    {
        src.clip = action;
        src.Play();
    }

    public Material mat_on;
    public Material mat_off;


    /// <summary>
    /// Example with three goal fuses where the second is wrong: fuse 0 gets mat_on, fuse 1 gets
    /// mat_off, set_off_all_another(1) turns fuses 1 and 2 off, and the method returns with pas at
    /// 1. With an empty array the loop does nothing and 0 &gt;= 0 solves the puzzle at once.
    /// </summary>
    public void chkanswer()
    {
        int pas = 0;
        for (int i = 0; i < list_goal_fuse.Length; i++)
        {
            if (list_goal_fuse[i].goal_turn == list_goal_fuse[i].turn)
            {
                list_goal_fuse[i].GetComponent<MeshRenderer>().material = mat_on;
                pas++;
            }
            else
            {
                list_goal_fuse[i].GetComponent<MeshRenderer>().material = mat_off;

                set_off_all_another(i);
                return;
            }
        }


        // This is reached only when no fuse mismatched, so pas equals the array length here.
        if (pas >= list_goal_fuse.Length)
        {
            solve_puzzle();
        }


    }

    /// <summary>
    /// The loop starts at nm inclusive, so the mismatched fuse is set off again together with every
    /// fuse after it.
    /// </summary>
    public void set_off_all_another(int nm)
    {
        for (int i = nm; i < list_goal_fuse.Length; i++)
        {
            list_goal_fuse[i].GetComponent<MeshRenderer>().material = mat_off;
        }
    }




    /// <summary>
    /// Disabling activator and destroying ui_canvas stop the puzzle being reopened, and cam_door
    /// takes over from the fuse camera.
    /// </summary>
    public void solve_puzzle()
    {
        alert.SetActive(false);
        cam_fuze.SetActive(false);
        panel_puzzle.SetActive(false);
        panel_enter.SetActive(false);
        activator.enabled = false;
        src.clip = solved;
        src.Play();
        door.SetTrigger("up");
        door_src_snd.Play();
        cam_door.SetActive(true);
        action_save();
        Destroy(ui_canvas);
        
        Debug.Log("solved");
    }

    public BoxCollider activator;
    public Animator door;
    public AudioSource door_src_snd;



    public void action_save()
    {
        PlayerPrefs.SetInt("lvl_3_1_fuse", 1);
        PlayerPrefs.Save();
    }



    /// <summary>
    /// This runs every physics step while the collider stays inside; the is_opened check lets only
    /// the first call show the canvas and capture the charcontroller the panel methods use.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags && !is_opened)
        {
            is_opened = true;
            ui_canvas.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    /// <summary>
    /// Exiting clears the latch so a new entry shows the canvas again; player keeps the last
    /// captured value.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {

        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            ui_canvas.SetActive(false);
        }
    }
}
