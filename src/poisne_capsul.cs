/*
 * Marks one of six pumps as poisoned. Each capsule's number, 1 to 6, picks the "poisen_pumpN" key.
 * Start deactivates capsules already saved as poisoned. action saves the key the first time and
 * asks pump_ctrl to re-check all six.
 */
using UnityEngine;

public class poisne_capsul : MonoBehaviour
{
	public pump_ctrl controller;
	public GameObject decal;
	public GameObject alert;
	public AudioSource src;
	public AudioClip snd;
	public int number ;
	public bool run;

	void Start()
	{
		check ();
	}

	public void check(){
		// Numbers outside 1 to 6 match no case, so nothing is read.
		switch (number) {
		case 1:
			if (PlayerPrefs.GetInt ("poisen_pump1") == 1) {
				deactive ();
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt ("poisen_pump2") == 1) {
				deactive ();
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt ("poisen_pump3") == 1) {
				deactive ();
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt ("poisen_pump4") == 1) {
				deactive ();
			}
			break;
		case 5:
			if (PlayerPrefs.GetInt ("poisen_pump5") == 1) {
				deactive ();
			}
			break;
		case 6:
			if (PlayerPrefs.GetInt ("poisen_pump6") == 1) {
				deactive ();
			}
			break;
		}
	}

	public void action(Vector3 pos){
		// Only the first action saves progress; run stays true afterwards, through deactive.
		if (run == false) {
			deactive ();
			switch (number) {
			case 1:
				PlayerPrefs.SetInt ("poisen_pump1", 1);
				break;
			case 2:
				PlayerPrefs.SetInt ("poisen_pump2", 1);
				break;
			case 3:
				PlayerPrefs.SetInt ("poisen_pump3", 1);
				break;
			case 4:
				PlayerPrefs.SetInt ("poisen_pump4", 1);
				break;
			case 5:
				PlayerPrefs.SetInt ("poisen_pump5", 1);
				break;
			case 6:
				PlayerPrefs.SetInt ("poisen_pump6", 1);
				break;
			}
			// Saved before controller.check, which reads all six keys back from PlayerPrefs.
			PlayerPrefs.Save ();
			controller.check ();
		}
		// Sound and decal happen on every call, even after the capsule is spent.
		if (src != null && snd != null) {
			src.clip = snd;
			src.Play ();
		}
		GameObject pauff = Instantiate (decal);
		pauff.transform.position = pos;
	}

	public void deactive(){
		run = true;
		alert.SetActive (false);

	}

}
