/*
 * Lets a crouching player operate a projector. While crouched in the trigger a canvas appears.
 * open locks the player to pos_player, marks a cutscene and tilts the projector head down.
 * close_panel tilts it back and hands control back. The turn methods swing the base a few degrees
 * per press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class projector_ctrl : MonoBehaviour
{
	public rooh_ctrl rooh;
	public charcontroller player;
	public GameObject canvas__projector;
	public GameObject panel_enter;
	public GameObject panel_action;
	public GameObject basement;
	public GameObject project;
	public GameObject pos_player;
	/// <summary>
	/// Blocks a new base turn until the current one ends.
	/// </summary>
	public bool moving;
	/// <summary>
	/// Set by open and cleared by up_light, so close_panel only acts after open.
	/// </summary>
	public bool is_down;
	public bool is_opened ;
	public string tags = "Player";

	public void open(){
		is_down = true;
		down_light ();
		player.gameObject.transform.position = pos_player.transform.position;
		player.gameObject.transform.rotation = pos_player.transform.rotation;
		// Parenting keeps the player fixed to the projector's seat while the base turns.
		player.gameObject.transform.SetParent (pos_player.transform, true);
		player.iseecutsce = true;
		player.ui.close_panel_action ();
		panel_action.SetActive (true);
		panel_enter.SetActive (false);

	}

	public void down_light(){
		StartCoroutine (down_light_enum ());
	}

	public void up_light(){
		is_down = false;
		StartCoroutine (up_light_enum ());
	}

	IEnumerator down_light_enum(){
		// 99 one-degree steps tilt the head 99 degrees; up_light_enum undoes the same 99 steps.
		for (int a = 0; a < 99; a++) {
			yield return new WaitForSeconds (0.01f);
			project.transform.Rotate (0, 0, 1);
		}
	}

	IEnumerator up_light_enum(){
		for (int a = 99; a >0; a--) {
			yield return new WaitForSeconds (0.01f);
			project.transform.Rotate (0, 0, -1);
		}
	}

	public void close_panel(){
		if (is_down == true) {
			up_light ();
			player.transform.SetParent (null);
			player.iseecutsce = false;
			player.ui.open_panel_action ();
			panel_action.SetActive (false);
			panel_enter.SetActive (true);
		}

	}

	public void turn_right(){
		if (moving == false) {
			StartCoroutine (turn_right_enum ());
		}
	}

	public void turn_left(){
		if (moving == false) {
			StartCoroutine (turn_left_enum ());
		} 
	}

	/// <summary>
	/// Five one-degree steps turn the base 5 degrees per press.
	/// </summary>
	IEnumerator turn_right_enum(){
		moving = true;
		for (int a = 0; a < 5; a++) {
			yield return new WaitForSeconds (0.01f);
			basement.transform.Rotate (0, 1, 0);
		}
		moving = false;
	}

	IEnumerator turn_left_enum(){
		moving = true;
		for (int a = 5; a > 0; a--) {
			yield return new WaitForSeconds (0.01f);
			basement.transform.Rotate (0, -1, 0);
		}
		moving = false;
	}

	void OnTriggerStay(Collider col){
		if (col.gameObject.tag == tags) {
			if (is_opened == false) {
				// Only a crouching rooh opens the canvas; otherwise the canvas stays hidden and
				// the player's cutscene flag is cleared.
				if (rooh.crouching == true) {
					is_opened = true;
					canvas__projector.SetActive (true);
					player = col.GetComponent<charcontroller> ();
					player.iseecutsce = true;
				} else {
					Debug.Log ("that is else");
					if (player != null) {
						player.iseecutsce = false;
					}
					is_opened = false;
					canvas__projector.SetActive (false);
				}
			}
		}
	}

	void OnTriggerExit(Collider col){
		if (col.gameObject.tag == tags) {
			is_opened = false;
			canvas__projector.SetActive (false);
			if (player != null) {
				player.iseecutsce = false;
			}
		}
	}
}
