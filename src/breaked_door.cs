/*
 * Runs a one-time door kick. While the tagged player stands in the trigger a UI prompt appears,
 * and kick moves the player into place, lets the door's Rigidbody fly and saves "door14_1". It
 * then plays a cinematic with the background sound muted. skip_cinematic, reached by timeout or
 * called earlier, restores the player's position and the sound and shows a dialogue 2 s later.
 * With the flag saved, Start shows the static door and blocks any further kick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class breaked_door : MonoBehaviour
{
    public charcontroller player;
    public bool is_opened;
    public bool is_run;
    public GameObject canvas_ui;
    public GameObject pos_player_for_kick;
    public Rigidbody door_rb;
    public GameObject door_movable;
    public GameObject door_static;
    public AudioSource src;
    public AudioClip snd_kick;
    public AudioClip snd_hit;
    public GameObject lvl14_1cinematic;
    public GameObject lvl14_1_cv_cinematic;
    public AudioSource lvl14_1_src_bg;
    public GameObject pos_after_hit_sag;
    public GameObject lvl14_1_dialuge;
    public float tmp_snd;
    public string tags="Player";
    // Start is called before the first frame update
    void Start()
    {
        check();
    }
    public void check() {
        // is_run serves as the lock that both kick and the trigger prompt check.
        if (PlayerPrefs.GetInt("door14_1") == 1) {
            door_static.SetActive(true);
            door_movable.SetActive(false);
            is_run = true;
        }
    }

    public void kick() {
        if (!is_run) StartCoroutine(kicking());
    }

    IEnumerator kicking() {
        is_run = true;
        canvas_ui.SetActive(false);
        // The player is placed and rotated at pos_player_for_kick before kick_door runs.
        player.gameObject.transform.position = pos_player_for_kick.transform.position;
        player.gameObject.transform.rotation = pos_player_for_kick.transform.rotation;
        player.kick_door();
        yield return new WaitForSeconds(0.8f);
        src.clip = snd_kick;
        src.Play();
        // Turning off isKinematic lets the 10000 force along -forward move the door.
        door_rb.isKinematic = false;
        door_rb.AddForce(transform.forward * -10000);
        PlayerPrefs.SetInt("door14_1",1);
        PlayerPrefs.Save();
        yield return new WaitForSeconds(1);
        src.clip = snd_hit;
        src.Play();
        yield return new WaitForSeconds(2);
        // The cinematic starts 3.8 s after the kick (0.8 + 1 + 2) and runs 52 s unless skipped.
        tmp_snd = lvl14_1_src_bg.volume;
        lvl14_1_src_bg.volume  = 0;
        lvl14_1cinematic.SetActive(true);
        lvl14_1_cv_cinematic.SetActive(true);
        player.iseecutsce = true;
        yield return new WaitForSeconds(52);
        skip_cinematic();
    }

    public void skip_cinematic() {
        // Stopping coroutines cancels the pending 52-second wait, so the restore steps run once.
        StopAllCoroutines();
        player.transform.position = pos_after_hit_sag.transform.position;
        player.transform.rotation = pos_after_hit_sag.transform.rotation;
        lvl14_1_src_bg.volume = tmp_snd;
        lvl14_1cinematic.SetActive(false);
        lvl14_1_cv_cinematic.SetActive(false);
        player.iseecutsce = false;
        StartCoroutine(delay_dialuge());
    }
    IEnumerator delay_dialuge() {
        yield return new WaitForSeconds(2);
        lvl14_1_dialuge.SetActive(true);
    }
    private void OnTriggerStay(Collider col) {
        if (col.gameObject.tag == tags && !is_opened && !is_run) {
            is_opened = true;
            canvas_ui.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col) {
        if (col.gameObject.tag == tags) {
            is_opened = false;
            canvas_ui.SetActive(false);
        }
    }
}
