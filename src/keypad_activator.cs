/*
 * A trigger that shows the keypad canvas once per entry of a tagged collider and hands that
 * collider's charcontroller to the keypad. The is_opened latch stops OnTriggerStay from repeating
 * this each step, and OnTriggerExit clears it and hides the canvas.
 */
using UnityEngine;


public class keypad_activator : MonoBehaviour
{
    public GameObject key_pad_canvas;
    public keypad keypad_ctrl;
    public bool is_opened;
    public string tags = "Player";

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if (!is_opened)
            {
                is_opened = true;
                key_pad_canvas.SetActive(true);
                keypad_ctrl.player = col.GetComponent<charcontroller>();
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            key_pad_canvas.SetActive(false);
        }
    }
}
