/*
 * Shows a file viewer when the player enters the trigger. open takes control from the player and
 * shows panels[0], prev and next cycle through the panels, and close restores control and runs
 * save_action. nm_save is set per instance and chooses which PlayerPrefs flag close writes. A
 * value of 1 also enables the samsunet trigger and its alert, a value of 2 plays snd_action, and
 * any other value saves nothing.
 */
using UnityEngine;

public class parvande_ctrl : MonoBehaviour
{
    public string tags = "Player";
    [SerializeField]public charcontroller player;
    public bool is_opened;
    public GameObject canvas_parvande;
    public GameObject panel_enter;
    public GameObject panel_parvande;
    public GameObject[] panels;
    public int nm_panel;
    public int nm_save;
    public GameObject alert_samsunet;
    public BoxCollider samsunet_activator;
    public AudioSource src;
    public AudioClip snd_action;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void open()
    {
        player.ui.close_panel_action();
        player.iseecutsce = true;
        panel_enter.SetActive(false);
        // Each opening starts again from the first panel.
        nm_panel = 0;
        panel_parvande.SetActive(true);
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }
        panels[nm_panel].SetActive(true);

    }
    public void close()
    {
        panel_enter.SetActive(true);
        panel_parvande.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
        nm_panel = 0;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }
        // Saving runs on every close, so each close re-enables the case 1 alert and trigger or
        // replays the case 2 sound.
        save_action();
    }
    public void prev()
    {
        if (nm_panel > 0)
        {
            nm_panel--;
        }
        else
        {
            // prev and next wrap between indices 0 and 3 regardless of panels.Length, so panels
            // needs at least four entries. For example, prev from 0 goes to 3 and next from 3
            // returns to 0.
            nm_panel = 3;
        }
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }
        panels[nm_panel].SetActive(true);

    }
    public void next()
    {
        if (nm_panel < 3)
        {
            nm_panel++;
        }
        else
        {
            nm_panel = 0;
        }
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(false);
        }
            panels[nm_panel].SetActive(true);
    }


    public void save_action()
    {
        switch (nm_save)
        {
            case 1:

                PlayerPrefs.SetInt("lvl6_1_parvandeye1", 1);
                PlayerPrefs.Save();
                samsunet_activator.enabled = true;
                alert_samsunet.SetActive(true);

                break;

            case 2:
                src.clip = snd_action;
                src.Play();
                PlayerPrefs.SetInt("lvl6_1_parvandeye2", 1);
                PlayerPrefs.Save();
                break;
        }




    }


    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                canvas_parvande.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }

        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_parvande.SetActive(false);
        }
    }

}
