/*
 * Plays snd_lock through src each time a "Player"-tagged collider enters the trigger, if a clip is
 * assigned.
 */
using UnityEngine;

public class door_kiomarth_block : MonoBehaviour
{
    public AudioSource src;
    public AudioClip snd_lock;
    void Start()
    {

    }
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") == true)
        {
            if (snd_lock != null)
            {
                src.clip = snd_lock;
                src.Play();
            }
        }
    }
}
