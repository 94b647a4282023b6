/*
 * Shows door_anim_canvas once per entry while an object tagged tags stays in the trigger, and
 * hands that object's charcontroller to door_ctrl. Leaving hides the canvas and clears is_opened,
 * so the next stay shows it again.
 */
using UnityEngine;

public class door_animated_activator : MonoBehaviour
{
    public GameObject door_anim_canvas;
    public door_animated_controller door_ctrl;
    public bool is_opened;
    public string tags = "Player";

    // Use this for initialization
    void Start()
    {

    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags && !is_opened)
        {
            is_opened = true;
            door_anim_canvas.SetActive(true);
            door_ctrl.player = col.GetComponent<charcontroller>();

        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            door_anim_canvas.SetActive(false);
        }
    }
}
