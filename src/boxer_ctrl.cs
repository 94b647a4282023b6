/*
 * Runs a boxing boss fight against target, which carries a tps_fight component. Repeating invokes
 * pick a step direction, clear the guard and roll between punching and blocking, while Update
 * moves the Rigidbody and sets the animator speed. p_on/p_off and d_on/d_off, called from outside,
 * gate movement, the punch collider coll and the guard. hit lowers health unless the boss is
 * guarding. At zero health the boss stops all timers and, after a delay, hands control back to
 * base_tps with a cinematic that skip_cinematic ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class boxer_ctrl : MonoBehaviour
{
    public GameObject video_player_after;
    public GameObject ui_cinematic;
    public GameObject shadow;
    public GameObject after_pos;
    public GameObject tps_fight;
    public GameObject ui_tps_fight;
    public GameObject base_tps;
    public GameObject ui_base_tps;
    public GameObject cam_fight;
    public BoxCollider door_next;
    public Animator anim;
    public Rigidbody rb;
    public float max_health = 500;
    public float health;
    public float damage_robero;
    public bool movable;
    public bool defenceable;
    public float speed = 4;
    public float move;
    public GameObject target;
    public Image healthbar;
    public Collider coll;
    public Collider col_pos;
    public AudioSource snd_manager_base;
    public AudioSource snd_manager_fight;
    public AudioClip snd_start_fight;
    public AudioClip snd_fight;
    public AudioSource src;
    public AudioClip snd_wind_punch;
    public AudioClip[] snd_punch;
    public AudioClip snd_hit_punch;
    public bool can;
    public bool die;
    public GameObject inviroment;
    // Start is called before the first frame update
    void Start()
    {
        health = max_health;
        rb = GetComponent<Rigidbody>();
        // reset restores movable every 2 seconds, so a p_on without a matching p_off freezes the
        // boss at most until the next call.
        InvokeRepeating("reset", 1, 2);
        InvokeRepeating("rndmove", 2, 2);
        InvokeRepeating("ai", 1, 1);
        snd_manager_base.volume = 0;
        snd_manager_fight.volume = 1;
        StartCoroutine(snd_fight_timer());
    }
    public void rndmove() {
        if (!die) {
            int i = 0;
            // More than 6 units away, move is 0 or 1; closer than 4 it is always -1, since integer
            // Random.Range(-1, 0) can only give -1; between 4 and 6 it stays 0.
            if (Vector3.Distance(target.transform.position, transform.position) > 6)
            {
                i = Random.Range(0, 2);
            }
            else if (Vector3.Distance(target.transform.position, transform.position) < 4)
            {
                i = Random.Range(-1, 0);
            }
            move = i;
        }
    }
    public void reset() {
        if (!die) {
            defenceable = false;
            movable = true;
            anim.SetBool("defence", false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!die) {
            if (movable)
            {
                if (!(anim.GetCurrentAnimatorStateInfo(0).IsName("headhit")))
                {
                    float movement = move;
                    // Within 3 units the boss stops advancing: both the move and the animation speed.
                    if (Vector3.Distance(target.transform.position, transform.position) < 3 && movement > 0)
                    {
                        movement = 0;
                    }
                    Vector3 movement_v = new Vector3(0, 0, movement);
                    // Normalizing makes each step speed * deltaTime long in either direction, and
                    // zero stays zero.
                    movement_v = movement_v.normalized * speed * Time.deltaTime;
                    rb.MovePosition(transform.position + transform.TransformDirection(movement_v));
                    float speed_anim = movement;
                    // The animator only ever receives -1, 0 or 1 here.
                    if (speed_anim > 0) speed_anim = 1;
                    if (speed_anim < 0) speed_anim = -1;



                    anim.SetFloat("speed", speed_anim);
                }
                else
                {
                    anim.SetFloat("speed", 0);
                }
            }
            else
            {
                anim.SetFloat("speed", 0);
            }

            // can lets ai roll an attack only within 6 units.
            if (Vector3.Distance(transform.position, target.transform.position) < 6)
            {
                can = true;
            }
            else
            {
                can = false;
            }
        }
    }
    public void ai() {
        if (!die && !target.GetComponent<tps_fight>().die)
        {
            if (can && movable)
            {
                // Each second, with target alive and in range, the boss punches or blocks with
                // equal odds.
                int i = Random.Range(0, 2);
                if (i == 0)
                {
                    punching();
                }
                if (i == 1)
                {
                    defence();
                }
            }
        }
    }

    public void p_on()
    {
        Debug.Log("p on");
        movable = false;
    }
    public void p_off()
    {
        Debug.Log("p off");
        // The punch collider coll is enabled in punching and disabled here.
        coll.enabled = false;
        movable = true;
    }
    public void d_on()
    {
        Debug.Log("d on");
        // The guard's d_on event raises the block and its d_off event lowers it.
        defenceable = true;
    }
    public void d_off()
    {
        Debug.Log("d off");
        anim.SetBool("defence", false);
        defenceable = false;
    }

    public void punching() {
        src.clip = snd_wind_punch;
        src.Play();
        coll.enabled = true;
        anim.SetTrigger("punch");
    }
    public void defence() {
        anim.SetBool("defence", true);
    }
    public void hit() {
        if (!die)
        {
            src.clip = snd_hit_punch;
            src.Play();
            if (!defenceable)
            {
                // A blow that lands during the headhit state deals no damage. For example,
                // max_health 500 and damage_robero 50 leave 450 health and a bar fill of 0.9 after
                // one hit, and the tenth hit triggers death.
                if (!(anim.GetCurrentAnimatorStateInfo(0).IsName("headhit")))
                {
                    health -= damage_robero;
                    healthbar.fillAmount = health / max_health;
                    if (health > 0) anim.SetTrigger("hit");
                    else
                    {
                        anim.SetTrigger("die"); die = true;
                        col_pos.enabled = false;
                        CancelInvoke("reset");
                        CancelInvoke("rndmove");
                        CancelInvoke("ai");
                        // StopAllCoroutines runs before action_after_die, so the coroutine started
                        // there is not cut off.
                        StopAllCoroutines();
                        coll.enabled = false;
                        action_after_die();
                    }
                }
            }
        }
    }
     
    public void action_after_die() {
        shadow.SetActive(false);
        StartCoroutine(delay_after_die());
    }

    IEnumerator delay_after_die() {
        yield return new WaitForSeconds(5);
        // After 5 s, base_tps is moved to after_pos and activated, while the fight player, camera
        // and UI are turned off.
        base_tps.SetActive(true);
        base_tps.transform.position = after_pos.transform.position;
        base_tps.transform.rotation = after_pos.transform.rotation;
        ui_base_tps.SetActive(true);
        door_next.enabled = true;
        ui_base_tps.GetComponent<uictrl>().joymovement.resetjoy();
        tps_fight.SetActive(false);
        ui_tps_fight.SetActive(false);
        cam_fight.SetActive(false);
        snd_manager_fight.volume = 0;
        ui_base_tps.SetActive(false);
        ui_cinematic.SetActive(true);
        video_player_after.SetActive(true);
        inviroment.SetActive(false);
        // The cinematic ends on its own 14 s later unless skip_cinematic runs first.
        yield return new WaitForSeconds(14);
        skip_cinematic();
    }

    public void skip_cinematic() {
        // Stopping coroutines means an early skip cancels the 14-second wait, so the end steps run
        // once.
        StopAllCoroutines();
        inviroment.SetActive(true);
        base_tps.GetComponent<charcontroller>().iseecutsce = false;
        base_tps.GetComponent<charcontroller>().ui.open_panel_action();
        base_tps.GetComponent<charcontroller>().reset_for_cinematic();

            ui_base_tps.GetComponent<uictrl>().joymovement.resetjoy();
        video_player_after.SetActive(false);
        ui_cinematic.SetActive(false);
        ui_base_tps.SetActive(true);
        snd_manager_base.volume = 1;
    }

    IEnumerator snd_fight_timer() {
        // A zero-second wait still lets Start return before the fight clip plays.
        yield return new WaitForSeconds(0);
        snd_manager_fight.clip = snd_fight;
        snd_manager_fight.Play();
    }

}
