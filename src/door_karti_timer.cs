/*
 * Runs a single-use card reader that starts a timed survival wave. open() marks the reader used,
 * hides its prompt and starts timering(). timering() plays a dialogue, shows the card and counts
 * timer1 down once per second on the player's UI, while create_zombie is invoked every 10 seconds.
 * When the count reaches zero, spawning stops and door_choobi.have_key is set, which unlocks that
 * door_ghofl_ctrl. Each spawn fills a free slot of list_of_zombie and is warped to the spawn point
 * farthest from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class door_karti_timer : MonoBehaviour
{
    public charcontroller player;
    public GameObject ui_canvas;
    public bool is_opened, used;
    public BoxCollider activator;
    public GameObject alert;
    public GameObject card;
    public door_ghofl_ctrl door_choobi;
    public AudioSource src;
    public AudioClip snd_load;
    public AudioClip snd_insert;
    public AudioClip snd_dialuge;
    public float timer1;
    public GameObject[] point_of_zombies;
    public GameObject[] zombies;
    public int number_alive_zombie;
    public GameObject[] list_of_zombie;
    public string tags = "Player";

    void Start()
    {
        
    }

    public void open()
    {
        // used ensures the countdown and spawning start only once, even if open() is called again.
        if (used == false)
        {
            used = true;
            activator.enabled = false;
            alert.SetActive(false);
            ui_canvas.SetActive(false);
            if (snd_insert != null)
            {
                src.clip = snd_insert;
                src.Play();
            }
            StartCoroutine(timering());           
        }
    }
    IEnumerator timering()
    {
        player.src_dialuge.clip = snd_dialuge;
        player.src_dialuge.Play();
        card.SetActive(true);
        // Spawns are attempted at once and every 10s until the countdown ends.
        InvokeRepeating("create_zombie", 0, 10);
        // If timer1 starts at 0 or below, the loop is skipped and the key is granted at once
        // without showing the timer.
        while (timer1 > 0)
        {
            yield return new WaitForSeconds(1.0f);
            timer1--;
            // Formatting example: timer1 at 125 becomes 124, giving minute 2 and second 4, shown
            // as "2:4" with no zero padding. At 59 the other branch shows "0:59".
            if (timer1 >= 60)
            {
                int minute = Mathf.FloorToInt(timer1 / 60);
                int sec = Mathf.RoundToInt(timer1 % 60);
                player.ui.txt_timer1.text = minute + ":" + sec;
            }
            else
            {
                player.ui.txt_timer1.text = "0:" + timer1;
            }  
            player.ui.timer1.SetActive(true);                     
        }
        CancelInvoke("create_zombie");
        src.clip = snd_load;
        src.Play();
        player.ui.timer1.SetActive(false);
        door_choobi.have_key = true;
    }

    public void create_zombie()
    {
        bool have_emptyslot = false;
        int empty_index = 0;

        // The scan keeps the last empty index, so the highest free slot is filled. A slot whose
        // zombie was destroyed compares equal to null under Unity's equality and becomes free
        // again.
        for (int nm = 0; nm < list_of_zombie.Length; nm++)
        {
            if (list_of_zombie[nm] == null)
            {
                empty_index = nm;
                have_emptyslot = true;
            }
        }
        // When every slot is taken, nothing spawns, so the length of list_of_zombie caps how many
        // zombies exist at once.
        if (have_emptyslot == true)
        {
            list_of_zombie[empty_index] = Instantiate(zombies[Random.Range(0, zombies.Length)]);
            // Warp moves the NavMeshAgent straight onto the spawn point, so the agent starts on
            // the NavMesh there instead of at the prefab's own position.
            list_of_zombie[empty_index].GetComponent<NavMeshAgent>().Warp(FindfarestTarget().transform.position);
            have_emptyslot = false;
        }
    }

    /// <summary>
    /// Returns the spawn point farthest from the player, compared by squared distance; returns
    /// null if point_of_zombies is empty.
    /// </summary>
    GameObject FindfarestTarget()
    {
        GameObject[] gos = point_of_zombies;

        GameObject farthest = null;

        float distance = 0;
        Vector3 pos = player.transform.position;

        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - pos;
            float curDistance = diff.sqrMagnitude;
            if (curDistance > distance)
            {
                farthest = go;
                distance = curDistance;
            }
        }

        return farthest;
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            // The used check keeps the prompt hidden after the card has been inserted.
            if (is_opened == false && used == false)
            {
                is_opened = true;
                ui_canvas.SetActive(true);
                player = col.GetComponent<charcontroller>();
            }
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == tags)
        {
            is_opened = false;
            ui_canvas.SetActive(false);
        }
    }
}
