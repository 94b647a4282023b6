using UnityEngine;

public class letabkhoone_end_ctrl : MonoBehaviour {
    public Animator anim;
    public AudioSource src;
    public AudioClip snd;

    // Start is called before the first frame update
    void Start() {
        // Opens only once the saved "all_camera" count reaches 100.
        if (PlayerPrefs.GetInt("all_camera") >= 100) {
            anim.SetBool("open", true);
        }

        if (snd != null) {
            src.clip = snd;
            src.Play();
        }
    }
}
