/*
 * Controls a fighter driven by a UI joystick and animation events. Horizontal input moves the
 * Rigidbody along its local z axis and sends -1, 0 or 1 to the animator. p_on and p_off bracket a
 * punch; d_on and d_off set the guard flag. hit takes damage_robero unless guarding or already in
 * headhit. At zero health the fighter dies and ui shows game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BeautifyEffect;
using UnityEngine.PostProcessing;

public class tps_fight : MonoBehaviour {
    public ui_fighter ui;

    public Animator anim;
    public Rigidbody rb;
    public float speed = 4;
    public float health ;
    public float max_health = 500;

    public float damage_robero;

    public bool movable,defenceable;

    public Collider coll,col_pos;

    public AudioSource src;
    public AudioClip snd_wind_punch;
    public AudioClip[] snd_punch;
    public AudioClip snd_hit_punch;

    public bool die;

    public Beautify beauty;
    public PostProcessingBehaviour post;
    public FastMobileBloom bloom;
    public GameObject player_pointlight;
    // Use this for initialization
    void Start () {
        health = max_health;
        rb = GetComponent<Rigidbody>();
    }
	
	// Update is called once per frame
	void Update () {
        if (die == false)
        {
           
            if (movable == true )
            {

              

                float moveHorizontal = ui.joy_movement.Horizontal();

                Vector3 dir;
                dir = new Vector3(0, 0, moveHorizontal);
                if (moveHorizontal > 0 )
                {
                    // Positive input moves at 2 units per second and negative at 3. speed keeps
                    // its last value at zero input, but dir is then zero, so nothing moves.
                    speed = 2;
                }
                if (moveHorizontal < 0)
                {
                    speed = 3;
                }

                // Normalizing makes any tilt a unit step; input 0.3 moves 2 × deltaTime, the same
                // as full input.
                dir = dir.normalized * speed * Time.deltaTime;
                rb.MovePosition(transform.position + transform.TransformDirection(dir));
                float f = moveHorizontal;
                if(f > 0)
                {
                    f = 1;
                }
                if (f < 0)
                {
                    f = -1;
                }
                // Only the sign reaches the animator, so partial tilt plays the full walk.
                anim.SetFloat("speed", f);
                   

               
            }
            else
            {
                
                anim.SetFloat("speed", 0);
            }
        }
    }

    public void p_on()
    {
        src.clip = snd_wind_punch;
        src.Play();
        // Movement stops for the swing; p_off restores it and turns off coll, which punching
        // turned on.
        movable = false;
    }
    public void p_off()
    {
        coll.enabled = false;
        movable = true;
    }

    /// <summary>
    /// defenceable true means blocking; d_on raises the guard and d_off lowers it.
    /// </summary>
    public void d_on()
    {
        defenceable = true;
    }

    public void d_off()
    {
        // d_on sets only the flag; the "defence" animator bool is raised separately by defence.
        anim.SetBool("defence", false);
        defenceable = false;
    }
    public void punching()
    {
        if (die == false)
        {
            coll.enabled = true;
            anim.SetTrigger("punch");
        }
    }

    public void defence()
    {
        if (die == false)
        {
            anim.SetBool("defence", true);
        }
    }

    public void hit()
    {

        if (die == false)
        {
            src.clip = snd_hit_punch;
            src.Play();
            if (defenceable == false)
            {
                // A hit that lands while headhit is playing costs no health.
                if (anim.GetCurrentAnimatorStateInfo(0).IsName("headhit") == false)
                {

                    health -= damage_robero;

                    // Example: with 500 health and damage_robero 100, four hits leave 100 and the
                    // fifth reaches 0, which kills.
                    if (health > 0)
                    {
                        anim.SetTrigger("hit");
                    }
                    else
                    {

                        anim.SetTrigger("die");
                        // Once die is set, Update, punching, defence and hit all do nothing more.
                        col_pos.enabled = false;

                        die = true;
                        dead_func();


                    }
                }
            }
        }
    }

    public void dead_func()
    {
        ui.close_panel_action();
        StartCoroutine(die_delay());
       
    }

    IEnumerator die_delay()
    {
        // A zero-second wait still defers game_over until a later frame.
        yield return new WaitForSeconds(0f);
        ui.game_over();
    }

}
