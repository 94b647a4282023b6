/*
 * Runs the zombie waves that follow poisoning all six pumps. check starts the first wave only when
 * all six pump keys are 1. It is called on Start and by each capsule. Each wave opens the lift,
 * waits while asansorkey.stay is true, closes it and, after delays, starts the next wave. Fog and
 * a death watcher start with wave one; when every zombie in the three arrays is dead, the
 * background music returns and the lift's action runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pump_ctrl : MonoBehaviour
{
	public poisne_capsul[] capsuls;
	public GameObject[] zombies;
	public GameObject[] zombies1;
	public GameObject[] zombies2;
	public asansor asansorkey;
	public AudioSource src;
	public AudioClip snd_bg;
	public AudioClip snd_fight;
	public charcontroller player;
	public AudioClip snd_player_dialuge;

	void Start()
	{
		check ();
	}

	public void check(){
		if (PlayerPrefs.GetInt ("poisen_pump1") == 1 && PlayerPrefs.GetInt ("poisen_pump2") == 1 && PlayerPrefs.GetInt ("poisen_pump3") == 1 && PlayerPrefs.GetInt ("poisen_pump4") == 1 && PlayerPrefs.GetInt ("poisen_pump5") == 1 && PlayerPrefs.GetInt ("poisen_pump6") == 1) {
			StartCoroutine (start_come_zombies ());
			src.clip = snd_fight;
			src.Play ();
		}
	}

	IEnumerator start_come_zombies(){
		for (int a = 0; a < zombies.Length; a++) {
			zombies [a].SetActive (true);
		}
		asansorkey.open_anim ();
		// The fog and the death watcher start five seconds after the first wave appears.
		yield return new WaitForSeconds (5);
		StartCoroutine (incresefog ());
		StartCoroutine (check_zombies_dead ());
		while (asansorkey.stay == true) {
			yield return new WaitForSeconds (0.1f);
		}
		asansorkey.close_anim ();
		yield return new WaitForSeconds (2);
		player.src_dialuge.clip = snd_player_dialuge;
		player.src_dialuge.Play ();
		// Thirty seconds pass before the second wave spawns.
		yield return new WaitForSeconds (30);
		StartCoroutine (start_come_zombies1 ());
	}

	IEnumerator start_come_zombies1(){
		for (int a = 0; a < zombies1.Length; a++) {
			zombies1 [a].SetActive (true);
		}
		asansorkey.open_anim ();
		yield return new WaitForSeconds (5);
		while (asansorkey.stay == true) {
			yield return new WaitForSeconds (0.1f);
		}
		asansorkey.close_anim ();
		yield return new WaitForSeconds (30);
		StartCoroutine (start_come_zombies2 ());
	}

	IEnumerator start_come_zombies2(){
		for (int a = 0; a < zombies2.Length; a++) {
			zombies2 [a].SetActive (true);
		}
		// This wave calls open instead of open_anim.
		asansorkey.open ();
		yield return new WaitForSeconds (5);
		while (asansorkey.stay == true) {
			yield return new WaitForSeconds (0.1f);
		}
		asansorkey.close_anim ();
	}

	IEnumerator incresefog(){
		yield return new WaitForSeconds (2);
		// Adds 0.0001 every 0.2 seconds until density reaches 0.01; from 0 that is 100 steps,
		// about 20 seconds.
		while (RenderSettings.fogDensity < 0.01) {
			yield return new WaitForSeconds (0.2f);
			RenderSettings.fogDensity += 0.0001f;
		}
	}

	IEnumerator check_zombies_dead(){
		bool alldie = false;
		while (alldie == false) {
			// Counts every zombie in all three waves, so later waves count as alive until they too
			// are dead. For example, 3+2+2 gives 7.
			int all = zombies.Length + zombies1.Length + zombies2.Length ;
			for (int a = 0; a < zombies.Length; a++) {
				// Destroyed objects compare equal to null in Unity, so destroyed zombies count as
				// dead, as do dead zombie_cntroller or herasat components.
				if (zombies [a]==null || (zombies [a].GetComponent<zombie_cntroller> () != null && zombies [a].GetComponent<zombie_cntroller> ().dead == true || zombies [a].GetComponent<herasat> () != null && zombies [a].GetComponent<herasat> ().dead == true)) {
					all -= 1;
				}
			}
			for (int a = 0; a < zombies1.Length; a++) {
				if (zombies1 [a]==null || (zombies1 [a].GetComponent<zombie_cntroller> () != null && zombies1 [a].GetComponent<zombie_cntroller> ().dead == true || zombies1 [a].GetComponent<herasat> () != null && zombies1 [a].GetComponent<herasat> ().dead == true)) {
					all -= 1;
				}
			}
			for (int a = 0; a < zombies2.Length; a++) {
				if (zombies2 [a]==null || (zombies2 [a].GetComponent<zombie_cntroller> () != null && zombies2 [a].GetComponent<zombie_cntroller> ().dead == true || zombies2 [a].GetComponent<herasat> () != null && zombies2 [a].GetComponent<herasat> ().dead == true)) {
					all -= 1;
				}
			}
			if (all == 0) {
				alldie = true;
				src.clip = snd_bg;
				src.Play ();
			}
			// Rechecks every two seconds until the count reaches zero.
			yield return new WaitForSeconds (2);
		}
		// Runs only after all three waves are dead, then lets the lift act.
		asansorkey.shart = true;
		asansorkey.action ();
	}

}
