/*
 * Runs a rotating-rings puzzle that ends the level. Entering the trigger shows the UI, and the
 * panel methods swap between the entry panel and the puzzle panel. Each ring toggles between state
 * 1 and 2 by a quarter turn, and check then animates the three gauges for the new state. The
 * combination 2,1,2 locks the puzzle, fills the final gauge, saves the end flag, fades the screen
 * and loads scene nm_mission once the dialogue clip finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class pc_kiomarth_end : MonoBehaviour
{
	public GameObject ui;
	/// <summary>
	/// Guards the trigger so player and ui are set only once per entry.
	/// </summary>
	public bool is_show;
	public GameObject panel_enter;
	public GameObject panel_moama;
	public GameObject panel_fade;
	public kiomarth_controller player;
	public AudioSource src;
	public AudioClip snd_rot;
	public AudioClip snd_correct;
	public AudioClip snd_fill;
	public AudioClip dialuge;
	public GameObject[] circle;
	public Image[] makhzans;
	public Image makhzan;
	/// <summary>
	/// Holds the state of each ring, 1 or 2; any value other than 1 is handled like 2 by
	/// rot_circle.
	/// </summary>
	public int[] nm_circle;
	public int move;
	/// <summary>
	/// Set for the whole turn plus a one-second pause, so rotcircle ignores clicks until the turn
	/// is done.
	/// </summary>
	public bool moving;
	public bool solve_puzzle;
	public int nm_mission;
	public GameObject alert;
	/// <summary>
	/// Yielded once per loop pass, so each pass adds that frame's deltaTime.
	/// </summary>
	private YieldInstruction fillInstruction = new YieldInstruction();

	void Start()
	{
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player") && is_show == false)
		{
			player = other.GetComponent<kiomarth_controller> ();
			is_show = true;
			ui.SetActive (true);
		}
	}

	/// <summary>
	/// Any collider leaving hides the UI and resets is_show, whatever its tag.
	/// </summary>
	void OnTriggerExit (Collider other)
	{
		ui.SetActive (false);
		is_show = false;
	}

	public void open_panel_moama()
	{
		player.ui.close_panel_action ();
		panel_moama.SetActive (true);
		panel_enter.SetActive (false);
	}

	public void close_panel_moama()
	{
		player.ui.open_panel_action ();
		panel_moama.SetActive (false);
		panel_enter.SetActive (true);
	}

	/// <summary>
	/// Takes the ring index; input is ignored while a ring turns or after the puzzle is solved.
	/// </summary>
	public void rotcircle(int nm){
		if (moving == false && solve_puzzle == false) {
			move = nm;
			StartCoroutine (rot_circle (nm));
		}
	}

	IEnumerator rot_circle(int nm){
		moving = true;
		if (snd_rot != null) {
			src.clip = snd_rot;
			src.Play ();
		}
		// 45 steps of 2 degrees give a 90 degree turn, clockwise or back depending on the current
		// state, and the state flips to match.
		if (nm_circle [nm] == 1) {
			for (int a = 0; a < 45; a++) {
				circle [nm].transform.Rotate (new Vector3 (0, 0, 2));
				yield return new WaitForSeconds (0.01f);
			}
			nm_circle [nm] = 2;
		}
		else{
			for (int a = 0; a < 45; a++) {
				circle [nm].transform.Rotate (new Vector3 (0, 0, -2));
				yield return new WaitForSeconds (0.01f);
			}
			nm_circle [nm] = 1;
		}
		// The check runs before the one-second wait, so the gauges start filling while moving is
		// still true.
		check ();
		yield return new WaitForSeconds (1);
		moving = false;
	}

	/// <summary>
	/// Covers the eight 1/2 combinations of the three rings; for example 1,2,1 fills gauges to 0.1,
	/// 0.54 and 0.54. Only 2,1,2 solves the puzzle.
	/// </summary>
	public void check(){
		if (nm_circle [0] == 1 && nm_circle [1] == 1 && nm_circle [2] == 1) {
			StartCoroutine (fill_it (0, 0.1f));
			StartCoroutine (fill_it (1, 0.1f));
			StartCoroutine (fill_it (2, 0.1f));
		}else if(nm_circle [0] == 1 && nm_circle [1] == 1 && nm_circle [2] == 2){
			StartCoroutine (fill_it (0, 0.1f));
			StartCoroutine (fill_it (1, 0.1f));
			StartCoroutine (fill_it (2, 0.8f));
		}else if(nm_circle [0] == 1 && nm_circle [1] == 2 && nm_circle [2] == 1){
			StartCoroutine (fill_it (0, 0.1f));
			StartCoroutine (fill_it (1, 0.54f));
			StartCoroutine (fill_it (2, 0.54f));
		}else if(nm_circle [0] == 1 && nm_circle [1] == 2 && nm_circle [2] == 2){
			StartCoroutine (fill_it (0, 0.54f));
			StartCoroutine (fill_it (1, 0.54f));
			StartCoroutine (fill_it (2, 0.8f));
		}else if(nm_circle [0] == 2 && nm_circle [1] == 2 && nm_circle [2] == 2){
			StartCoroutine (fill_it (0, 0.8f));
			StartCoroutine (fill_it (1, 0.8f));
			StartCoroutine (fill_it (2, 0.8f));
		}else if(nm_circle [0] == 2 && nm_circle [1] == 1 && nm_circle [2] == 1){
			StartCoroutine (fill_it (0, 0.8f));
			StartCoroutine (fill_it (1, 0.54f));
			StartCoroutine (fill_it (2, 0.1f));
		}else if(nm_circle [0] == 2 && nm_circle [1] == 1 && nm_circle [2] == 2){
			StartCoroutine (fill_it (0, 0.54f));
			StartCoroutine (fill_it (1, 0.54f));
			StartCoroutine (fill_it (2, 0.54f));
			// Setting this blocks rotcircle from then on, so the end sequence runs once.
			solve_puzzle = true;
			StartCoroutine (fill_last (1));
		}else if(nm_circle [0] == 2 && nm_circle [1] == 2 && nm_circle [2] == 1){
			StartCoroutine (fill_it (0, 0.8f));
			StartCoroutine (fill_it (1, 0.8f));
			StartCoroutine (fill_it (2, 0.54f));
		}


	}

	/// <summary>
	/// Lerps from the gauge's current fill toward end by the elapsed fraction, which eases in. On
	/// the last pass elapsedTime is at least 1, and Lerp clamps it, so the fill lands exactly on
	/// end.
	/// </summary>
	IEnumerator fill_it(int nm,float end){
		float elapsedTime = 0;
		while (elapsedTime < 1) {
			yield return fillInstruction;
			elapsedTime += Time.deltaTime;
			makhzans [nm].fillAmount = Mathf.Lerp (makhzans [nm].fillAmount, end, elapsedTime);
		}
	}

	IEnumerator fill_last(float end){
		float elapsedTime = 0;
		while (elapsedTime < 1) {
			yield return fillInstruction;
			elapsedTime += Time.deltaTime;
			makhzan.fillAmount = Mathf.Lerp (makhzan.fillAmount, end, elapsedTime);
		}
		// Runs only after the final gauge reaches full, about one second later.
		save_and_go ();
	}

	IEnumerator FadeIn(Image image, float fadeTime,float delay) {
		src.clip = dialuge;
		src.Play ();
		yield return new WaitForSeconds (delay);
		float elapsedTime = 0;
		Color c = image.color;
		// Alpha is elapsed time over fadeTime, clamped; with fadeTime 3, alpha is 0.5 after 1.5
		// seconds.
		while (elapsedTime < fadeTime) {
			yield return fillInstruction;
			elapsedTime += Time.deltaTime;
			c.a = Mathf.Clamp01(elapsedTime / fadeTime);
			image.color = c;
		}
		// Waits for the dialogue clip started above to finish before the scene loads.
		while (src.isPlaying == true) {
			yield return null;
		}
		SceneManager.LoadSceneAsync (nm_mission);
	}

	public void save_and_go(){
		// Stores the end of this section as 1 under "kiomarth_end" and writes it to disk before
		// the fade.
		PlayerPrefs.SetInt ("kiomarth_end", 1);
		PlayerPrefs.Save ();
		alert.SetActive (false);
		panel_moama.SetActive (false);
		player.ui.close_panel_action ();
		panel_fade.SetActive (true);
		StartCoroutine (FadeIn (panel_fade.GetComponent<Image>(), 3f,0f));
	}
}
