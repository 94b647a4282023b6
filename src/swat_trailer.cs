/*
 * Plays an end-of-mission cinematic, then loads the scene with build index nm_mission. A tagged
 * collider entering the trigger starts it, and so does play_it. The coroutine saves a completion
 * flag, swaps to the cinematic camera, hides gameplay objects and UI, and silences audio. It waits
 * duration1, switches the VideoPlayer to vid2, and after duration2 finishes through
 * skip_cinematic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class swat_trailer : MonoBehaviour {

    public GameObject snd_mngr, ui_base;
    public GameObject[] all_swat;
    public GameObject ui_cinematic;
    public GameObject cinematic_obj, cam_cinematic;
    public VideoClip vid1, vid2;
    public float duration1, duration2;
    public int nm_mission;
    public bool ui_is_show;
    public GameObject[] inviroment;

    // Use this for initialization
    void Start()
    {
      
    }
	

    private void OnTriggerEnter(Collider other)
    {
        // ui_is_show stops a second coroutine from starting when more tagged colliders enter.
        if ((other.gameObject.CompareTag("swat") || other.gameObject.CompareTag("Player")) && ui_is_show == false)
        {
            ui_is_show = true;
            StartCoroutine(pl_cinematic());
        }
    }

    public void play_it()
    {
        // Setting the flag stops a later trigger entry from starting another run, but this method
        // itself starts one on every call.
        ui_is_show = true;
        StartCoroutine(pl_cinematic());
    }

    public void skip_cinematic()
    {
        // This is also the tail of the cinematic, so skipping and finishing save the same flag and
        // load the same scene.
        PlayerPrefs.SetInt("lvl_police_end", 1);
        PlayerPrefs.Save();
        SceneManager.LoadScene(nm_mission);
    }

    IEnumerator pl_cinematic()
    {
        PlayerPrefs.SetInt("swat_end", 1);
        PlayerPrefs.Save();
        cam_cinematic.SetActive(true);
        snd_mngr.SetActive(false);
        ui_base.SetActive(false);

        for (int aa = 0; aa < all_swat.Length; aa++)
        {
            all_swat[aa].SetActive(false);
        }
        // Mutes every AudioSource present now; ones under inactive parents are not covered,
        // because FindObjectsOfType skips inactive objects.
        AudioSource[] all_sources = FindObjectsOfType<AudioSource>();
        for (int aa = 0; aa < all_sources.Length; aa++)
        {
            all_sources[aa].volume = 0;
        }
        ui_cinematic.SetActive(true);
        cinematic_obj.SetActive(true);

        for (int aa = 0; aa < inviroment.Length; aa++)
        {
            inviroment[aa].SetActive(false);
        }

        // Whatever clip the VideoPlayer holds when cinematic_obj is activated plays for duration1
        // seconds before vid2 replaces it.
        yield return new WaitForSeconds(duration1);
        cinematic_obj.GetComponent<VideoPlayer>().clip = vid2;
        cinematic_obj.GetComponent<VideoPlayer>().Play();

        yield return new WaitForSeconds(duration2);

        skip_cinematic();

    }
}
