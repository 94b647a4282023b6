/*
 * Runs a boss enemy that chases the target with a NavMeshAgent, attacks when close, and may
 * periodically vanish, warp to an active base and perform a staged attack that briefly locks the
 * player's camera onto it. Incoming damage is reduced while defending or crouching, drains a
 * separate meter that forces a timed crouch, and at zero health ends the fight through action_pol.
 * The bool flags attacking, defencing, crouching, hide, hide_routin and die are shared by every
 * coroutine and decide which may start. Start needs a charcontroller on target, then schedules
 * setpath each second and hide_and_show every five seconds until death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;
using UnityEngine.UI;

public class rooh_ctrl : MonoBehaviour
{
    public GameObject base_models;
    public NavMeshAgent agent;
    public Animator anim;
    public bool crouching;
    public bool attacking;
    public bool defencing;
    public bool hiting;
    /// <summary>
    /// Hits counted by hit_cnter; once it exceeds 2 the boss enters defence.
    /// </summary>
    public int nmhit;

    /// <summary>
    /// Handle of the running hit_cnter routine or null; chkcounter uses it as a toggle.
    /// </summary>
    public IEnumerator counter;
    public IEnumerator defence_delay_enum;
    public bool hide;
    /// <summary>
    /// True for the whole warp routine; blocks a second one and keeps attack_enum and delay_defence
    /// from restarting the agent meanwhile.
    /// </summary>
    public bool hide_routin;
    public float distance_attack;
    public float timer_crouch;
    public float maxhealth;
    public float health;
    public float health_crouch;
    public float health_cr_crouch;
    public Image img_heakthbar;
    public GameObject target;
    public charcontroller player;

    public base_taget[] bases;
    public base_taget selected_base;
    public GameObject[] mustbe_hide;
    public BoxCollider khorooji;
    public GameObject effect;
    public BoxCollider exit_activator;
    public GameObject house;
    public ParticleSystem effect_damage;
    public projector_ctrl projector;
    public light_damager light;
    public GameObject dead_prefab;
    public bool die;

    private void Start()
    {
        player = target.GetComponent<charcontroller>();
        img_heakthbar = player.ui.health_boss;
        player.ui.base_health_boss.SetActive(true);
        // The destination and attack range are only rechecked once per second.
        InvokeRepeating("setpath", 0, 1);

        InvokeRepeating("hide_and_show", 0, 5);
    }

    public void setpath()
    {
        if (!die)
        {
            agent.SetDestination(target.transform.position);
            if (Vector3.Distance(transform.position, target.transform.position) < distance_attack)
            {
                attack();
            }
        }
        else
        {
            CancelInvoke("setpath");
            CancelInvoke("hide_and_show");
        }

    }
    public void hide_and_show()
    {
        effect_damage.Stop();

        selected_base = chkactivated_base();
        // The routine lasts about 6.5 s, longer than the 5 s repeat, so hide_routin is what
        // prevents overlap.
        if (!hide_routin && selected_base != null && !attacking && !die && !crouching && !defencing)
        {
            effect_damage.Stop();
            defencing = false;
            hide_routin = true;
            if (defence_delay_enum != null) {
                StopCoroutine(defence_delay_enum);
            }
            StartCoroutine(show_and_hide_enum());
        }

    }

    /// <summary>
    /// Returns the last active base in array order, or null if none is active; with A active, B
    /// inactive, C active it returns C.
    /// </summary>
    public base_taget chkactivated_base()
    {
        base_taget b = null;
        for(int a=0;a<bases.Length;a++)
        {
            if (bases[a].active)
            {
                b = bases[a];
            }
        }
        return b;
    }

    /// <summary>
    /// Mirror of chkactivated_base: the last inactive base, or null if all are active.
    /// </summary>
    public base_taget chkanother_base()
    {
        base_taget b = null;
        for (int a = 0; a < bases.Length; a++)
        {
            if (!bases[a].active)
            {
                b = bases[a];
            }
        }
        return b;
    }

    /// <summary>
    /// Timeline: 0 s hide and warp to the base, 0.5 s reappear, 1 s attack2 and lock the player, 3
    /// s unlock and restore the camera, 5.5 s hide, 6.5 s warp to an inactive base and release the
    /// flags.
    /// </summary>
    IEnumerator show_and_hide_enum()
    {
        effect_damage.Stop();
        hide = true;

        for (int a=0;a<mustbe_hide.Length;a++)
        {
            mustbe_hide[a].SetActive(false);
        }

        // Arrives at the base's taget object, but later leaves from the inactive base's own
        // transform.
        agent.Warp(selected_base.taget.transform.position);
        agent.transform.LookAt(target.transform);

        agent.isStopped = true; 

        yield return new WaitForSeconds(0.5f);

        for (int a = 0; a < mustbe_hide.Length; a++)
        {
            mustbe_hide[a].SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);

        anim.SetBool("attack2", true);
        
        if (player.is_runing)
        {
            player.run();
        }
       
        player.locked = true;
        player.cam.transform.LookAt(this.gameObject.transform);
        player.ui.show_jump();
        yield return new WaitForSeconds(2);
        player.locked = false;
        if (player.aim==false)
        {
            player.cam.transform.position = player.poscamwalk.transform.position;
            player.cam.transform.rotation = player.poscamwalk.transform.rotation;
        }
        if (player.aim == true)
        {
            player.cam.transform.position = player.poscamaim.transform.position;
            player.cam.transform.rotation = player.poscamaim.transform.rotation;
        }
        yield return new WaitForSeconds(2.5f);
        for (int a = 0; a < mustbe_hide.Length; a++)
        {
            mustbe_hide[a].SetActive(false);
        }
        
        anim.SetBool("attack2", false);

        yield return new WaitForSeconds(1);
        selected_base = chkanother_base();
        agent.Warp(selected_base.transform.position);
        for (int a = 0; a < mustbe_hide.Length; a++)
        {
            mustbe_hide[a].SetActive(true);
        }
        player.ui.hide_jump();

        hide = false;
        hide_routin = false;
        agent.isStopped = false;

    }
    
    public void attack()
    {
        if (!attacking && !die && !crouching)
        {
            StartCoroutine(attack_enum());
        }
    }

    /// <summary>
    /// A 0.3 s wind-up before the attack trigger, then 1.3 s until attacking clears.
    /// </summary>
    IEnumerator attack_enum()
    {
        effect_damage.Stop();

        defencing = false;
        anim.SetBool("defence", false);

        attacking = true;

        agent.isStopped = true;
        player.ui.show_jump();
        yield return new WaitForSeconds(0.3f);
        anim.SetTrigger("attack");
        yield return new WaitForSeconds(1.3f);
        player.ui.hide_jump();
        attacking = false;
        if (!hide_routin)
            agent.isStopped = false;
    }

    /// <summary>
    /// Reductions stack: defending divides by 4 and crouching by 2, so 40 damage with both set
    /// lands as 5; nothing is taken while dead or hidden.
    /// </summary>
    public void mineshealth(float damage)
    {
        if (!die && !hide)
        {
            if (defencing)
            {
                damage /= 4;
            }
            if (crouching)
            {
                damage /= 2;
            }

            health -= damage;

            img_heakthbar.fillAmount = health / maxhealth;

            if (health > 0)
            {
                chk_crouch(damage);

            }

            else
            {
                effect_damage.Stop();
                die = true;
                agent.isStopped = true;
                anim.SetBool("die", true);
                khorooji.enabled = false;
                effect.SetActive(false);
                action_pol();
            }
        }
    }

    /// <summary>
    /// With health_crouch 100 and 30 per hit the meter reads 70, 40, 10, then -20, so the fourth
    /// hit starts the crouch instead of a hit reaction.
    /// </summary>
    public void chk_crouch(float damage)
    {
        health_cr_crouch -= damage;
        if (health_cr_crouch > 0)
        {
            damaging();
        }
        else if(!crouching)
        {
            effect_damage.Stop();
            // Cancels every coroutine on this component, including attacks, the warp routine and
            // hit timers, so the crouch takes priority.
            StopAllCoroutines();
            StartCoroutine(timer_crouch_enum());
        }
    }

    IEnumerator timer_crouch_enum()
    {
        crouching = true;
        defencing = false;
        attacking = false;
        anim.SetBool("defence", false);
        anim.SetBool("crouch", true);
        agent.isStopped = true;
        player.ui.hide_jump();
        yield return new WaitForSeconds(timer_crouch);
        health_cr_crouch = health_crouch;
        crouching = false;
        anim.SetBool("crouch", false);
        agent.isStopped = false;
        projector.close_panel();
    }

    /// <summary>
    /// Light damage skips hide, the reductions and the crouch meter; while alive it only plays the
    /// damage particles.
    /// </summary>
    public void damager_light(float damage_light)
    {
        if (!die)
        {
            health -= damage_light;
            if (health > 0)
            {
                effect_damage.Play();
                
            }
            else
            {
                die = true;
                anim.SetBool("crouch", false);
                agent.isStopped = true;
                anim.SetBool("die", true);
                khorooji.enabled = false;
                effect.SetActive(false);
                action_pol();
            }
        }
    }
    
    public void damaging()
    {
        StartCoroutine(hit_delay());
        chkcounter();
    }

    IEnumerator hit_delay()
    {
        hiting = true;
        anim.SetTrigger("hit");
        yield return new WaitForSeconds(1.01f);
        hiting = false;
    }
    /// <summary>
    /// Toggle: a hit with no counter starts hit_cnter and the next hit stops it, so only alternate
    /// hits count; hits 1, 3 and 5 give nmhit 1, 2, 3 and the fifth starts defence.
    /// </summary>
    public void chkcounter()
    {
        if (counter == null)
        {
            counter = hit_cnter();
            StartCoroutine(counter);
        }
        else
        {
            StopCoroutine(counter);
            counter = null;
        }
    }

    /// <summary>
    /// After 3 s the reset happens only when no 1.01 s hit animation is playing; counter still
    /// holds the finished routine, so the next hit merely clears it.
    /// </summary>
    IEnumerator hit_cnter()
    {
        nmhit++;
        
        if (nmhit > 2)
        {
            defencing = true;
            anim.SetBool("defence", true);
            defecne_delay();
        }
        yield return new WaitForSeconds(3);
        if (!hiting)
        {
            nmhit = 0;
            defencing = false;
        }
    }

    public void defecne_delay()
    {
        if (defence_delay_enum == null)
        {

            defence_delay_enum = delay_defence();
            StartCoroutine(defence_delay_enum);
        }
        else
        {
            StopCoroutine(defence_delay_enum);
            defence_delay_enum = null;
        }
    }
    /// <summary>
    /// Holds the agent 2 s, then drops defence 3 s later unless a hit animation is playing.
    /// </summary>
    IEnumerator delay_defence()
    {
        agent.isStopped = true;
        yield return new WaitForSeconds(2f);
        if (!hide_routin)
            agent.isStopped = false;
        yield return new WaitForSeconds(3);
        if (!hiting)
        {
            defencing = false;
            anim.SetBool("defence", false);
        }
    }

    /// <summary>
    /// Both death paths set die before calling this, so it runs once per fight; the PlayerPrefs
    /// flag keeps the win across sessions.
    /// </summary>
    public void action_pol()
    {
        PlayerPrefs.SetInt("lvl_6_2_rooh", 1);
        PlayerPrefs.Save();
        exit_activator.enabled = true;
        house.SetActive(true);
        light.src.Stop();
        player.ui.base_health_boss.SetActive(false);
        GameObject dead_body = Instantiate(dead_prefab);
        dead_body.transform.position = base_models.transform.position;
        Destroy(base_models);
    }
}
