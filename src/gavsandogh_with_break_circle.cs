/*
 * Controls a safe that needs a circle piece before its four-character code can be entered. check
 * reads two PlayerPrefs flags. Without the circle it plays a hint sound. With the circle not yet
 * placed it runs put_enum, which saves the placement and shows the circle after two seconds.
 * Otherwise it opens the code panel directly. addchar, delchar and ck edit the entry and test it
 * against goal; a match opens the door once, restores the player view, may reveal card_and_key,
 * and can play a timed trailer that ends by loading scene 46.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class gavsandogh_with_break_circle : MonoBehaviour
{
    public string tags = "Player";
    public charcontroller player;
    public bool is_opened;


    public GameObject circle;

    public GameObject alert;

    public GameObject card_and_key;
    public GameObject canvas_gavsandogh;
    public GameObject panel_enter;
    public GameObject panel_pass;

    public GameObject cam;

    /// <summary>
    /// Each flag is set from outside or by check when its PlayerPrefs key is 1; nothing here sets
    /// it back to false.
    /// </summary>
    public bool have_circle;
    public bool put_circle;

    /// <summary>
    /// When have_trailer is true, action shows the trailer objects and waits trailer_time seconds
    /// before loading the next scene.
    /// </summary>
    public bool have_trailer;
    public float trailer_time;

    public GameObject ui_trailer;
    public GameObject trailerobj;

    public AudioSource src;
    public AudioClip snd_need_circle;
    public AudioClip snd_type;
    public AudioClip snd_correct;
    public AudioClip snd_mistake;
    public AudioClip snd_circle;
    public AudioClip snd_door_open;

    /// <summary>
    /// show_trailer sets its volume to zero and it is not raised again before the scene loads.
    /// </summary>
    public AudioSource snd_mngr;

    public BoxCollider key_activator;

    public void check()
    {
        // The saved key and the field are combined with OR, so either one is enough.
        if (PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle") == 1 || have_circle)
        {
            have_circle = true;
        }
        if (have_circle)
        {
            if (PlayerPrefs.GetInt("lvl11_2_farman_safebox_cricle_put") == 1 || put_circle)
            {
                put_circle = true;
            }
            if (put_circle)
            {
                openpanel();
            }

            else
            {
                StartCoroutine(put_enum());
            }
        }
        else
        {
            src.clip = snd_need_circle;
            src.Play();
        }
    }

    /// <summary>
    /// Placement is saved before the wait, so the flag is on disk even if the two seconds never
    /// finish. Unlike openpanel, this also sets iseecutsce.
    /// </summary>
    IEnumerator put_enum()
    {
        PlayerPrefs.SetInt("lvl11_2_farman_safebox_cricle_put", 1);
        PlayerPrefs.Save();

        cam.SetActive(true);
        player.cam.SetActive(false);
        panel_enter.SetActive(false);
        player.iseecutsce = true;
        player.ui.close_panel_action();

        // After the delay the circle appears and the code panel opens without going through
        // openpanel.
        yield return new WaitForSeconds(2f);



        circle.SetActive(true);
        panel_pass.SetActive(true);
    }

    public Animator anim_door;


    #region panel_pass

    /// <summary>
    /// This does not set iseecutsce itself; close_panel clears it in either case.
    /// </summary>
    public void openpanel()
    {
        cam.SetActive(true);
        player.cam.SetActive(false);
        panel_enter.SetActive(false);
        panel_pass.SetActive(true);
        player.ui.close_panel_action();
    }
    public void close_panel()
    {
        player.cam.SetActive(true);
        cam.SetActive(false);
        panel_enter.SetActive(true);
        panel_pass.SetActive(false);
        player.iseecutsce = false;
        player.ui.open_panel_action();
    }

    /// <summary>
    /// goal is the code to match, and currect holds the typed entry.
    /// </summary>
    public string goal;
    public string currect;

    public Text viewver;

    /// <summary>
    /// The type sound plays first and is replaced by the mistake sound on the same source when the
    /// entry is full. Input is appended only while the entry is shorter than four characters: with
    /// "123", adding "4" gives "1234", and any further call is refused.
    /// </summary>
    public void addchar(string m)
    {
        src.clip = snd_type;
        src.Play();
        if (currect.Length < 4)
        {
            currect += m;
            viewver.text = currect;
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            Debug.Log("cnat");
        }
    }

    /// <summary>
    /// On an empty entry it plays the mistake sound and redraws the empty text.
    /// </summary>
    public void delchar()
    {
        if (currect.Length > 0)
        {
            src.clip = snd_type;
            src.Play();
            currect = currect.Remove(currect.Length - 1);
            viewver.text = currect;
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            currect = string.Empty;
            viewver.text = currect;
        }
    }

    /// <summary>
    /// A match shows Correct and starts the door sequence only once, guarded by solved. A mismatch
    /// clears currect, but the viewer shows Error until the next key.
    /// </summary>
    public void ck()
    {
        if (currect == goal)
        {
            viewver.text = "Correct";
            if (!solved)
            {
                StartCoroutine(actiondelay_start_action());
            }
        }
        else
        {
            src.clip = snd_mistake;
            src.Play();
            viewver.text = "Error";
            currect = string.Empty;
        }
    }



    /// <summary>
    /// solved is set before the wait, so ck calls during the one-second delay start no second
    /// coroutine.
    /// </summary>
    IEnumerator actiondelay_start_action()
    {
        solved = true;
        canvas_gavsandogh.SetActive(false);

        anim_door.SetBool("open", true);

        yield return new WaitForSeconds(1f);

        // card_and_key is shown only if an earlier save stored 1 under kiomarth_end.
        if (PlayerPrefs.GetInt("kiomarth_end") == 1)
        {
            card_and_key.SetActive(true);
        }


        player.iseecutsce = false;
        player.ui.open_panel_action();
        player.cam.SetActive(true);
        cam.SetActive(false);

        action();
    }


    #region end lvl


    /// <summary>
    /// Save writes whatever keys are pending; this method sets none itself.
    /// </summary>
    public void action()
    {
        alert.SetActive(false);
        key_activator.enabled = false;
        PlayerPrefs.Save();

        if (have_trailer)
        {
            StartCoroutine(show_trailer());
        }
    }


    /// <summary>
    /// It mutes snd_mngr, hides inviroment and holds the player in cutscene mode until trailer_time
    /// elapses, then go_to_kiomarth runs.
    /// </summary>
    IEnumerator show_trailer()
    {
        snd_mngr.volume = 0;
        player.ui.close_panel_action();
        player.iseecutsce = true;
        ui_trailer.SetActive(true);
        trailerobj.SetActive(true);
        inviroment.SetActive(false);

        yield return new WaitForSeconds(trailer_time);
        go_to_kiomarth();
    }

    public GameObject inviroment;

    /// <summary>
    /// The two progress keys are set without a Save call here. StopAllCoroutines ends this
    /// component's coroutines before LoadScene switches to build index 46.
    /// </summary>
    public void go_to_kiomarth()
    {
        PlayerPrefs.SetInt("lvl_last11", 46);
        PlayerPrefs.SetInt("lvl11_2_farman_safbox_solved", 1);
        StopAllCoroutines();
        SceneManager.LoadScene(46);
    }
    #endregion

    #endregion
    private void Start()
    {
    }

    public bool solved;



    /// <summary>
    /// The is_opened latch makes only the first stay call show the canvas and capture the player
    /// that the panel methods use.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags && !is_opened)
        {
            is_opened = true;
            canvas_gavsandogh.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    /// <summary>
    /// Exiting clears the latch so a new entry shows the canvas again.
    /// </summary>
    private void OnTriggerExit(Collider col)
    {

        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_gavsandogh.SetActive(false);
        }
    }
}
