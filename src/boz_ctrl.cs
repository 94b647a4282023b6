/*
 * On the first entry of a collider tagged tags, saves save_name as 1, plays snd, activates boz and
 * asks the player's UI to blink it. With have_save set, that saved flag disables the trigger
 * collider at the next Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class boz_ctrl : MonoBehaviour
{
    public charcontroller player;
    public GameObject boz;
    public bool is_run;
    public AudioSource src;
    public AudioClip snd;
    public bool is_first;
    public GameObject dialuge_first_boz;
    public bool have_save;
    public string save_name;
    public string tags="Player";
    // Start is called before the first frame update
    void Start()
    {

        if (have_save && PlayerPrefs.GetInt(save_name) == 1) {
            GetComponent<BoxCollider>().enabled = false;
        }
    }
    private void OnTriggerEnter(Collider col) {
        if (col.gameObject.tag == tags && !is_run) {
            PlayerPrefs.SetInt(save_name,1);
            PlayerPrefs.Save();
            is_run = true;
            player = col.GetComponent<charcontroller>();
            src.clip = snd;
            src.Play();
            // The first-boz dialogue appears 3 s later, and only once per save, since delay writes
            // "first_boz" before waiting.
            if (is_first && PlayerPrefs.GetInt("first_boz") != 1) { StartCoroutine(delay()); }

            boz.SetActive(true);
            player.ui.blink(boz);
        }
    }
    IEnumerator delay() {
        PlayerPrefs.SetInt("first_boz", 1);
        yield return new WaitForSeconds(3);
        dialuge_first_boz.SetActive(true);
    }
}
