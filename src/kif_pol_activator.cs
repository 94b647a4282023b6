/*
 * Applies the same latched trigger pattern for kif_pol_controller. On the first stay of a matching
 * collider it shows ui_canvas and gives the controller that player. Exit hides the canvas and
 * resets the latch.
 */
using UnityEngine;


public class kif_pol_activator : MonoBehaviour
{
    public GameObject ui_canvas;
    public kif_pol_controller kif_ctrl;
    public bool is_opened;
    public string tags = "Player";

    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                ui_canvas.SetActive(true);
                kif_ctrl.player = col.GetComponent<charcontroller>();
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            ui_canvas.SetActive(false);
        }
    }



   

}
