/*
 * The first time an object tagged tags enters the trigger, isplay blocks any repeat. The player's
 * run is called if is_runing is set, the weapon animator bool is cleared if get_gun is set, and
 * the fly trigger fires. action then marks the player dead and calls game_over.
 */
using UnityEngine;

public class dead_zone : MonoBehaviour {
    public charcontroller player;
    public bool isplay;
    public string tags="Player";
	void OnTriggerEnter (Collider col) 
    {
	    if (col.gameObject.tag == tags&& !isplay ) 
        {
            isplay = true;
            player = col.GetComponent<charcontroller>();
            if (player.is_runing)
            {
                player.run();
            }
            if (player.get_gun == true)
            {
                 player.anim.SetBool("weapon",false);
            }
            player.anim.SetTrigger("fly");
            action();
	    }
    }
	    
    public void action()
    {
        player.dead = true;
        player.ui.game_over();
    }
}
