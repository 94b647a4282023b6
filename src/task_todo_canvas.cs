/*
 * Swaps an entry panel for a task panel. Opening hides the player's action panel, sets
 * asansor_shart.shart and plays a sound. Closing saves the report flag and gives the controls
 * back. player must already be set, which task_list does on trigger entry.
 */
using UnityEngine;

public class task_todo_canvas : MonoBehaviour {

    public GameObject panel_enter, panel_task;
    public charcontroller player;

    public asansor asansor_shart;
    public AudioSource src;
    public AudioClip snd_get;
    // Use this for initialization
    void Start () {
		
	}

    public void openpaneltask()
    {
        player.ui.close_panel_action();
        panel_enter.SetActive(false);
        panel_task.SetActive(true);
        player.iseecutsce = true;
        asansor_shart.shart = true;
        src.clip = snd_get;
        src.Play();
    }

    public void close_panel()
    {
        pick_up();
        player.ui.open_panel_action();
        panel_enter.SetActive(true);
        panel_task.SetActive(false);
        player.iseecutsce = false;
    }

    public void pick_up()
    {
        PlayerPrefs.SetInt("lvl_1_report", 1);
        PlayerPrefs.Save();
    }
}
