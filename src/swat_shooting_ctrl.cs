/*
 * Forwards touch input on this UI element to a tps_swat_controller. Pressing starts firing,
 * dragging keeps firing only while the character is aiming, and releasing stops it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class swat_shooting_ctrl : MonoBehaviour,IDragHandler,IPointerUpHandler,IPointerDownHandler{
    public tps_swat_controller character;
    // Use this for initialization
    void Start () {
        // Falls back to the first controller found in the scene when none is set in the inspector.
        if (character == null)
        {
            character = FindObjectOfType<tps_swat_controller>();
        }
    }
	

    public void OnDrag(PointerEventData ped)
    {
        if (character.is_aiming)
        {
            character.shooting();
        }
    }

    public void OnPointerDown(PointerEventData ped)
    {
        character.shooting();
    }

    public void OnPointerUp(PointerEventData ped)
    {
        character.stopshooting();
    }
}
