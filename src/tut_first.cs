/*
 * Opens a tutorial panel the first time an object with the configured tag stays in this trigger,
 * unless the saved lvl_1_report flag is 1. Opening calls the player's aiming and run methods when
 * aim or running is set, marks a cutscene and turns the player toward paper. close hides the
 * panel, sets glass_charge to 100, calls glass only when glass is not in use, faces paper again
 * and ends the cutscene.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class tut_first : MonoBehaviour
{
    public uictrl ui_base;
    public GameObject tut_ui;
    public bool is_opened;
    public GameObject paper;
    public string tags = "Player";
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("lvl_1_report") == 1)
        {
            is_opened = true;
        }
    }
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags && !is_opened)
        {
            // Set first so later OnTriggerStay calls, which repeat every physics step while
            // inside, skip this block.
            is_opened = true;
            tut_ui.SetActive(true);
            if (ui_base.player.aim)
            {
                ui_base.player.aiming();
            }

            if (ui_base.player.is_runing)
            {
                ui_base.player.run();
            }

            ui_base.player.iseecutsce = true;
            var targetDir = paper.transform.position - ui_base.player.transform.position;
            // Zeroing y keeps the turn on the horizontal plane, so the player only rotates about
            // the vertical axis.
            targetDir.y = 0;
            Quaternion rotation = Quaternion.LookRotation(targetDir);
            ui_base.player.transform.rotation = rotation;
        }
    }
    public void close()
    {
        tut_ui.SetActive(false);
        if (!ui_base.player.use_glass)
        {
            ui_base.player.glass_charge = 100;
            ui_base.glass();
        }
        else
        {
            ui_base.player.glass_charge = 100;
        }

        var targetDir = paper.transform.position - ui_base.player.transform.position;
        targetDir.y = 0;
        Quaternion rotation = Quaternion.LookRotation(targetDir);
        ui_base.player.transform.rotation = rotation;
        ui_base.player.iseecutsce = false;
    }
}
