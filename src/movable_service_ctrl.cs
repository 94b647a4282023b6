/*
 * Plays a one-time sequence when a collider tagged with tags enters. It sets the animator's "play"
 * bool and waits timer1 seconds before playing snd1. It then waits timer2 seconds more before
 * playing snd2, and finally stores "service" = 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class movable_service_ctrl : MonoBehaviour
{
    public string tags = "Player";
    public Animator anim;
    public float timer1;
    public float timer2 = 2f;
    public bool run;
    public AudioSource src1;
    public AudioSource src2;
    public AudioClip snd1;
    public AudioClip snd2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            // run blocks repeats within this session and the saved flag blocks them later. The
            // flag is written only after both waits have finished.
            if(!run && PlayerPrefs.GetInt("service") != 1)
            {
                run = true;
                StartCoroutine(action());
            }
        }
    }

    IEnumerator action()
    {
        anim.SetBool("play",true);
        yield return new WaitForSeconds(timer1);
        if(snd1 != null)
        {
            src1.clip = snd1;
            src1.Play();
        }
        yield return new WaitForSeconds(timer2);
        if (snd2 != null)
        {
            src2.clip = snd2;
            src2.Play();
        }
        PlayerPrefs.SetInt("service", 1);
        PlayerPrefs.Save();


    }


}
