/*
 * Shows a listen prompt while the tagged player stands in the trigger. pickup disables the trigger
 * and hides the prompt and alert, then plays the call clip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class phone_call : MonoBehaviour {
	public charcontroller player;
	public bool is_opened = false;
	public GameObject canvas_phone_listen;
	public GameObject panel_enter;
	public AudioSource src;
	public AudioClip snd_listen;
	public string tags = "Player";
	public BoxCollider phone_activator;
	public door_ghofl_ctrl door;
	public GameObject alert;

	void Start () {
		
	}

	public void pickup(){
		phone_activator.enabled = false;
		canvas_phone_listen.SetActive (false);
		alert.SetActive (false);
		src.clip = snd_listen;
		src.Play ();
		phone_activator.enabled = false;
		canvas_phone_listen.SetActive (false);
	}

	void OnTriggerStay(Collider col){
		if (col.gameObject.tag == tags) {
			// Lets the prompt open once per entry; OnTriggerExit clears the flag so it can show
			// again.
			if (is_opened == false) {
				is_opened = true;
				canvas_phone_listen.SetActive (true);
				player = col.GetComponent<charcontroller> ();
			}
		}
	}

	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == tags) {
			is_opened = false;
			canvas_phone_listen.SetActive (false);
		}
	}
}
