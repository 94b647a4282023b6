/*
 * Reveals a road piece by piece when the player enters the trigger. Start gathers base_object's
 * Transforms, including its own, and deactivates them. The first entry starts show, which
 * activates one every dealy seconds, so ten pieces take about 4 seconds, then shows house if set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class road_activator : MonoBehaviour
{
	public charcontroller player;
	public GameObject base_object;
	public Transform[] tmproad_objects;
	public GameObject house;
	public bool run = false;
	public string tags = "Player";
	public float dealy = 0.4f;

	void Start()
	{
		tmproad_objects = base_object.GetComponentsInChildren<Transform>();
		for (int a = 0; a < tmproad_objects.Length; a++) {
			tmproad_objects [a].gameObject.SetActive (false);
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == tags) {
			// Makes the reveal run only once.
			if (run == false) {
				run = true;
				StartCoroutine (show ());
			}
		}
	}

	IEnumerator show(){
		for (int a = 0; a < tmproad_objects.Length; a++) {
			tmproad_objects [a].gameObject.SetActive (true);
			yield return new WaitForSeconds (dealy);
		}
		if (house != null) {
			house.SetActive (true);
		}
	}
}
