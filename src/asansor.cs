/*
 * Runs an elevator-style exit. action toggles two door Animators and the exit blocker, gated by
 * have_if/shart and, when give_money is set, by the saved "all_mission" flag; without that flag it
 * opens the purchase panel through myp instead. A trigger tracks whether the tagged player stays
 * inside, and closing only has an effect while they do, loading scene nm_mission after 5 seconds.
 * With trailer_end set, the closing path first hides the UI and sound, removes zombie roots nearby
 * and shows a trailer, and skip_cienmatic can cut this short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class asansor : MonoBehaviour {
    public AudioSource src;
    public AudioClip snd_open;
    public AudioClip snd_dialuge;
    public bool isplay;
    public string tags;
    public charcontroller player;
    public BoxCollider blocker_exit;
    public string msg;
    public GameObject canvas;
    public GameObject btn;
    public Text txt_msg;
    public bool opened;
    public Animator doora;
    public Animator doorb;
    public int nm_mission;
    public bool stay;
    public bool auto_open;
    public bool have_if;
    public bool shart;
    public GameObject trailer_base;
    public GameObject horor_voice;
    public GameObject snd_manager;
    public float timer_trailer;
    public bool trailer_end;
    public bool hide_inviroment;
    public bool give_money;
    public BazaarIABEventListener myp;
    public GameObject inviroment;
    // Start is called before the first frame update
    void Start() {
        // auto_open marks the doors open at start, so the first action closes them.
        if (auto_open) {
            opened = true; open();
        }
    }

    public void action() {
        if (!give_money) {
            if (!have_if) {
                if (opened) { opened = false; close(); }  else { opened = true; open(); }
            } else {
                // With have_if set, the doors move only once shart is true; otherwise snd_dialuge
                // plays instead.
                if (shart ) {
                    if (opened) { opened = false; close(); } else { opened = true; open(); }
                }else {
                    src.clip = snd_dialuge;
                    src.Play();
                }
            }
        } else {
            // When give_money is set and "all_mission" is not 1, action never moves the doors and
            // only shows the purchase panel.
            if (PlayerPrefs.GetInt("all_mission") == 1) {
                if (!have_if) {
                    if (opened) { opened = false; close(); } else { opened = true; open(); }
                } else {
                    if (shart) {
                        if (opened) { opened = false; close(); } else { opened = true; open(); }
                    } else {
                        src.clip = snd_dialuge;
                        src.Play();
                    }
                }
            } else {
                myp.gameObject.SetActive(true);
                myp.open_panel_buy();
            }
        }
       
    }

    public void open() {
        // Opening disables blocker_exit and both close paths re-enable it, so the collider blocks
        // passage only while the doors are shut.
        blocker_exit.enabled = false;
        src.clip = snd_open;
        src.Play();
        doora.SetBool("close", false);
        doorb.SetBool("close", false);
        doora.SetBool("open",true);
        doorb.SetBool("open",true);
    }

    public void open_anim() {
        blocker_exit.enabled = false;
        doora.SetBool("close", false);
        doorb.SetBool("close", false);
        doora.SetBool("open", true);
        doorb.SetBool("open", true);
    }

    public void close_anim() {
        doora.SetBool("open", false);
        doorb.SetBool("open", false);
        doora.SetBool("close", true);
        doorb.SetBool("close", true);
        blocker_exit.enabled = true;
    }

    public void close() {
        // When stay is false, close changes neither the doors nor the scene.
        if (stay) {
            src.clip = snd_open;
            src.Play();
            doora.SetBool("open", false);
            doorb.SetBool("open", false);
            doora.SetBool("close", true);
            doorb.SetBool("close", true);
            blocker_exit.enabled = true;
            if (!trailer_end) {
                StartCoroutine(next_mission());
            } else {
                StartCoroutine(next_mission_with_trailer());
            }
        }
    }

    IEnumerator next_mission_with_trailer() {
        canvas.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();
        snd_manager.SetActive(false);
        if (horor_voice != null)
        {
            this.horor_voice.SetActive(false);
        }
        yield return new WaitForSeconds(5);
        // Every collider within 250 units whose root has a zombie_cntroller has that whole root
        // destroyed before the trailer appears.
        Collider[] objectsInRange = Physics.OverlapSphere(transform.position, 250);
        foreach (Collider col in objectsInRange) {
            if (col.gameObject.transform.root.GetComponent<zombie_cntroller>() != null) {
                Destroy( col.gameObject.transform.root.gameObject);
            }
        }
        trailer_base.SetActive(true);
        if (hide_inviroment) {
            inviroment.SetActive(false);
        }
        // The scene loads 5 + timer_trailer seconds after the doors close.
        yield return new WaitForSeconds(timer_trailer);
        SceneManager.LoadScene(nm_mission);
    }

    public void skip_cienmatic() {
        // Stops the pending trailer or delay coroutine before loading, so that coroutine cannot
        // load nm_mission again.
        StopAllCoroutines();
        SceneManager.LoadScene(nm_mission);
    }

    IEnumerator next_mission() {
      
        yield return new WaitForSeconds(5);
        SceneManager.LoadScene(nm_mission);
    }

    private void OnTriggerStay(Collider col) {
        if (col.gameObject.tag == tags) {
            // This runs every physics step while the tagged collider stays, so player is the last
            // one seen.
            player = col.GetComponent<charcontroller>();
            stay = true;
        }
    }
    private void OnTriggerExit(Collider col) {
        if (col.gameObject.tag == tags) {
            stay = false;
        }
    }
}
