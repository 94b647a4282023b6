/*
 * Shows canvas with btn and the text msg when a collider tagged tags enters, and hides canvas when
 * it leaves; isplay keeps repeated enters or exits from repeating the change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class asansor_triger_open : MonoBehaviour {
    public bool isplay;
    public string tags;
    public string msg;
    public GameObject canvas;
    public GameObject btn;
    public Text txt_msg;
    public bool opened;

    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == tags && !isplay) {
            isplay = true;
            canvas.SetActive(true);
            btn.SetActive(true);
            txt_msg.text = msg;
        }
    }
    private void OnTriggerExit(Collider col) {
        if (col.gameObject.tag == tags && isplay) {
            isplay =false;
            canvas.SetActive(false);
            btn.SetActive(true);
            txt_msg.text = msg;
        }
    }
}
