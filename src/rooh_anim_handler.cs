/*
 * Spawns decal at pos and destroys it after seven seconds.
 */
using UnityEngine;

public class rooh_anim_handler : MonoBehaviour
{
	public GameObject decal;
	public GameObject pos;

	public void set_decal(){
		GameObject det = Instantiate (decal);
		det.transform.position = pos.transform.position;
		Destroy (det,7);
	}
}
