/*
 * Plays a cutscene when a collider whose tag equals tags enters the trigger, then switches to the
 * fight setup. OnTriggerEnter starts delay_cinematic only once, because is_run stays set. After
 * timer seconds delay_cinematic calls skip_cinematic, which can also be called directly to end the
 * cutscene early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class activator_cinematic_fight : MonoBehaviour
{
    public string tags="Player";
    public GameObject video_player_before;
    public GameObject ui_cinematic;
    public AudioSource snd_manager;
    public GameObject tps_fight;
    public GameObject ui_tps_fight;
    public GameObject base_tps;
    public GameObject ui_base_tps;
    public GameObject boxer;
    public GameObject cam_fight;
    public charcontroller player;
    public bool is_run;
    public float timer=19f;
    public GameObject inviroment;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    
    private void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag==tags && !is_run)
        {
            is_run=true;
            StartCoroutine(delay_cinematic());
        }
    }
    IEnumerator delay_cinematic()
    {
        // The player's run() is called only when is_runing is set, before the cutscene flag is
        // raised.
        if(player.is_runing)
        {
        player.run();
        }
        player.iseecutsce=true;
        snd_manager.volume=0;
        video_player_before.SetActive(true);
        ui_cinematic.SetActive(true);
        ui_base_tps.SetActive(false);
        inviroment.SetActive(false);
        // timer is 19 s by default.
        yield return new WaitForSeconds(timer);
        skip_cinematic();
    }

    public void skip_cinematic()
    {
        // Stops the pending delay_cinematic, so an early skip is not followed by a second call
        // when the wait ends.
        StopAllCoroutines();
        video_player_before.SetActive(false);
        ui_cinematic.SetActive(false);
        cam_fight.SetActive(true);
        boxer.SetActive(true);
        tps_fight.SetActive(true);
        ui_tps_fight.SetActive(true);
        base_tps.SetActive(false);
        ui_base_tps.SetActive(false);
        inviroment.SetActive(true);

    }
}
