/*
 * Handles the door's open button. With have_key it plays snd_open, disables the activator and
 * enter panel, sets play on both door animators, activates every zombie when have_zombies is set,
 * and destroys this object after 3 seconds. Without the key it plays only snd_lock.
 */
using UnityEngine;

public class door_animated_controller : MonoBehaviour
{
    public GameObject panel_enter;
    public BoxCollider door_activator;
    public Animator door1;
    public Animator door2;
    public bool have_key;
    public GameObject[] zombies;
    public charcontroller player;
    public bool have_zombies = true;

    public AudioSource src;
    public AudioClip snd_open;
    public AudioClip snd_lock;

    // Use this for initialization
    void Start()
    {

    }
    public void open()
    {
        if (have_key)
        {
            action_open1();
        }
        else
        {
            action_lock();
        }
    }
    public void action_open1()
    {

        // src is optional; with none assigned, the door opens without sound.
        if (src != null)
        {
            src.clip = snd_open;
            src.Play();
        }
        // Disabling door_activator stops its trigger events once the door starts opening.
        door_activator.enabled = false;
        panel_enter.SetActive(false);
        door1.SetBool("play", true);
        door2.SetBool("play", true);
        if (have_zombies)
        {
            for (int i = 0; i < zombies.Length; i++)
            {
                zombies[i].SetActive(true);
            }
        }
        
        Destroy(gameObject, 3);
    }
    public void action_lock()
    {
        if (src != null)
        {
            src.clip = snd_lock;
            src.Play();
        }
        Debug.Log("locked,need key");
    }
}
