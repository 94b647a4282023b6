/*
 * Opens a plate once four clock puzzles all show their goal times. check counts the saat_ctrl
 * entries whose hour and minute moves match their goals. action_solve shuts off every clock's
 * camera, trigger, canvas and alert, then runs a short camera cutscene. The cutscene saves the
 * solved flag, which precheck reads on Start so a solved plate stays open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pelak : MonoBehaviour
{
	public charcontroller player;
	public saat_ctrl[] all_saats;
	public Animator anim;
	public GameObject cam;
	public GameObject pelak_muse;
	public AudioSource src;
	public AudioClip snd_up;
	public AudioClip snd_pick_up;

	void Start()
	{
		if (player == null) {
			player = GameObject.FindGameObjectWithTag ("Player").GetComponent<charcontroller> ();
		}
		precheck ();
	}

	public void precheck(){
		// GetInt returns 0 for a missing key, so a fresh save leaves the plate closed.
		if (PlayerPrefs.GetInt ("lvl_11_2_saats_solved") == 1) {
			anim.SetBool ("open", true);
			pelak_muse.SetActive (false);
			for (int a = 0; a < all_saats.Length; a++) {
				all_saats[a].activator.enabled  = false;
				all_saats[a].alert.SetActive (false);
			}
		}
	}

	public void check(){
		int good = 0;
		for (int a = 0; a < all_saats.Length; a++) {
			if (all_saats [a].goal_move_hour == all_saats [a].move_hour && all_saats [a].goal_move_min == all_saats [a].move_min) {
				good += 1;
			}
		}
		// Exactly four matching clocks trigger the solve.
		if (good == 4) {
			action_solve ();
		}else{
		}
	}

	public void action_solve(){
		for (int a = 0; a < all_saats.Length; a++) {
			all_saats [a].cam.SetActive( false);
			all_saats[a].activator.enabled  = false;
			all_saats [a].canvas_saat.SetActive (false);
			all_saats [a].alert.SetActive (false);

		}
		StartCoroutine (solve_enum ());
	}

	IEnumerator solve_enum(){
		cam.SetActive(true);
		player.cam.SetActive (false);
		anim.SetBool ("open", true);
		if (snd_up != null) {
			src.clip = snd_up;
			src.Play ();
		}
		// The plate is shown opening for two seconds, then the item is hidden and picked up two
		// seconds before control returns.
		yield return new WaitForSeconds (2);
		pelak_muse.SetActive (false);
		if (snd_pick_up != null) {
			src.clip = snd_pick_up;
			src.Play ();
		}
		yield return new WaitForSeconds (2);
		player.cam.SetActive (true);
		cam.SetActive (false);
		player.ui.open_panel_action ();
		player.iseecutsce = false;
		PlayerPrefs.SetInt ("lvl_11_2_saats_solved", 1);
		// Adds one to the stored count; from a missing key this goes 0 to 1.
		PlayerPrefs.SetInt ("lvl11_loh_ihave", (PlayerPrefs.GetInt ("lvl11_loh_ihave") + 1));
		PlayerPrefs.Save ();
	}
}
