/*
 * Runs a lock that the player opens from a canvas shown while standing in the trigger. open
 * succeeds only when have_key is true. It then hides the alert, plays the open sound, hands rb to
 * physics, disables the activator and canvas, animates the door, shows kilid_and_card and saves
 * the lvl_11_2_herasat_ghofl_taki key. Without the key it plays the lock sound.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using ArabicSupport;
public class ghofl_taki : MonoBehaviour
{
    public charcontroller player;
    public string tags = "Player";
    public bool is_opened;
    public GameObject canvas_ghofl;
    public GameObject panel_enter;
    public AudioSource src;
    public Animator anim_door;
    public Rigidbody rb;

    public AudioClip snd_open;
    public AudioClip snd_lock;
    public BoxCollider ghofl_activator;


    public GameObject alert;

    public GameObject kilid_and_card;

    /// <summary>
    /// This class only reads have_key; its value comes from outside or from the inspector.
    /// </summary>
    public bool have_key;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void open()
    {
        if (have_key)
        {
            alert.SetActive(false);
            src.clip = snd_open;
            src.Play();
            rb.isKinematic = false;
            ghofl_activator.enabled = false;
            canvas_ghofl.SetActive(false);
            anim_door.SetBool("open", true);

            kilid_and_card.SetActive(true);
            PlayerPrefs.SetInt("lvl_11_2_herasat_ghofl_taki", 1);
            PlayerPrefs.Save();

        }
        else
        {
            src.clip = snd_lock;
            src.Play();
        }
    }


    /// <summary>
    /// The is_opened latch makes the first stay call show the canvas; OnTriggerExit clears it so
    /// re-entering shows it again.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags && !is_opened)
        {
            is_opened = true;

            canvas_ghofl.SetActive(true);
            player = col.GetComponent<charcontroller>();
        }
    }
    private void OnTriggerExit(Collider col)
    {

        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            canvas_ghofl.SetActive(false);
        }
    }




}
