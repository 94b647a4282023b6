/*
 * Sets active while a collider tagged tags stays inside this trigger, and clears it when one
 * leaves.
 */
using UnityEngine;

public class base_taget : MonoBehaviour
{
    public bool active;
    public GameObject taget;
    public string tags="Player";

    private void OnTriggerStay(Collider col) {
        if (col.gameObject.tag == tags) {
            active = true;
        }
    }
    private void OnTriggerExit(Collider col) {
        if (col.gameObject.tag == tags) {
            active = false;
        }
    }
}
