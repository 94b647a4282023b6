/*
 * Shows canvas_mobile while a collider tagged with tags is inside the trigger and hides it on
 * exit. It also hands the entering charcontroller to the mobile_drawing so that its panels can
 * reach the player.
 */
using UnityEngine;

public class mobile_ctrl : MonoBehaviour
{
    public string tags = "Player";
    [SerializeField] public charcontroller player;
    public bool is_opened;
    public bool is_checked;
    public GameObject canvas_mobile;
    public mobile_drawing mobile;
    void Start()
    {
        
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            if(!is_opened)
            {
                // Latched once per entry, so the canvas and player assignment are not repeated on
                // each physics step.
                is_opened = true;
                canvas_mobile.SetActive(true);
                player = col.GetComponent<charcontroller>();
                mobile.player = player;
            }

        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_mobile.SetActive(false);
        }
    }
}
