/*
 * Shows a sequence of panels while the player is in the trigger. next_panel hides every panel and
 * shows the one after nm. closeit disables this trigger, saves "lvl_7_1_paper", re-enables the
 * player's action panel and enables door_activator.
 */
using UnityEngine;

public class paper_key_ctrl : MonoBehaviour
{
    public string tags = "Player";
    [SerializeField] public charcontroller player;
    public bool is_opened;
    public BoxCollider activator;
    public BoxCollider door_activator;
    public GameObject canvas_paper_key;
    public GameObject[] panels;
    public int nm;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void next_panel()
    {
        player.ui.close_panel_action();
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }
        // nm is not reset when the canvas closes, so each call moves one panel further from
        // wherever the last call left off.
        nm++;
        panels[nm].SetActive(true);
    }

    public void closeit()
    {
        activator.enabled = false;
        save_action();
        player.ui.open_panel_action();
        // The door trigger becomes usable only after this paper has been closed.
        door_activator.enabled = true;
        canvas_paper_key.SetActive(false);
    }

    public void save_action()
    {
        PlayerPrefs.SetInt("lvl_7_1_paper", 1);
        PlayerPrefs.Save();
    }
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                canvas_paper_key.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }

        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_paper_key.SetActive(false);
        }
    }
}
