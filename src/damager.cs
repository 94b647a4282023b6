/*
 * Each time an object tagged tags enters the trigger, gets its charcontroller and, if one exists,
 * passes damage (100 by default) to mineshealth.
 */
using UnityEngine;

public class damager : MonoBehaviour {
    public charcontroller player;
    public string tags ="Player";
    public float damage = 100;
	// Use this for initialization
	void Start () {
		
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            player = col.GetComponent<charcontroller>();
            if (player != null)
            {
                player.mineshealth(damage);
            }
        }
    }
}
