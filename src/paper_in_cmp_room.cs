/*
 * Handles a one-time paper pickup. Entering the trigger shows canvas_paper_pickup, open shows
 * panel_paper and saves "lvl_7_2_paper", and exit returns control and destroys this object. When
 * that flag is already set, Start destroys the object straight away, so the paper is offered only
 * until it has been read.
 */
using UnityEngine;
using UnityEngine.UI;

public class paper_in_cmp_room : MonoBehaviour
{
    public string tags = "Player";
    [SerializeField] public charcontroller player;
    public bool is_opened;
    public GameObject canvas_paper_pickup;
    public GameObject panel_enter;
    public GameObject panel_paper;
    public GameObject alert;
    public BoxCollider activator;

    void Start()
    {
        if (PlayerPrefs.GetInt("lvl_7_2_paper") == 1)
        {
            activator.enabled = false;
            alert.SetActive(false);
            Destroy(this.gameObject);
        }
    }

    public void open()
    {
        panel_enter.SetActive(false);
        panel_paper.SetActive(true);
        player.ui.close_panel_action();
        player.iseecutsce = true;
        // Saving at open rather than at exit removes the pickup on the next load, even if exit is
        // never called.
        action_save();

    }

    public void exit()
    {
        player.iseecutsce = false;
        player.ui.open_panel_action();
        canvas_paper_pickup.SetActive(false);
        Destroy(this.gameObject);
    }

    public void action_save()
    {
        PlayerPrefs.SetInt("lvl_7_2_paper", 1);
        PlayerPrefs.Save();
    }
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                canvas_paper_pickup.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }

        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_paper_pickup.SetActive(false);
        }
    }
}
