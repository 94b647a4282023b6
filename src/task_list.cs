/*
 * Shows task_list_canvas while a collider tagged tags is in the trigger and passes that collider's
 * charcontroller to the task_todo_canvas. The canvas is hidden on exit.
 */
using UnityEngine;

public class task_list : MonoBehaviour {
    public GameObject task_list_canvas;
    public task_todo_canvas task;
    public bool is_opened;
    public string tags="Player";
    // Use this for initialization
    void Start () {
		
	}

    private void OnTriggerStay(Collider col)
    {
        // is_opened keeps the per-step OnTriggerStay from repeating this.
        if (col.gameObject.tag == tags && is_opened == false)
        {
            is_opened = true;
            task_list_canvas.SetActive(true);
            task.player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            task_list_canvas.SetActive(false);
        }
    }



}
