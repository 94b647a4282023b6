/*
 * When a Player-tagged collider first enters the trigger, waits timer1 seconds, plays snd1 if one
 * is assigned, and makes rb non-kinematic so physics takes over.
 */
using System.Collections;
using UnityEngine;

public class ghabe_aks_ctrl : MonoBehaviour
{

    public string tags = "Player";

    public float timer1;
    /// <summary>
    /// run stays true after the first entry, so later entries start nothing.
    /// </summary>
    public bool run;
    public AudioSource src1;
    public AudioClip snd1;

    public Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
    }


    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == tags && !run)
        {
            run= true;
            StartCoroutine(action());
        }    
    }

    IEnumerator action()
    {
        yield return new WaitForSeconds(timer1);

        if (snd1 != null)
        {
            src1.clip = snd1;
            src1.Play();
        }

        rb.isKinematic = false;
    }
}
