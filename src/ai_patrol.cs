/*
 * Drives a NavMesh guard that patrols between two points and fills a detection meter while it can
 * see the player. Awake sets speed, animator mode and box state from mode_ai, then schedules
 * ai_core every 0.1 s and chk_anim_stat every 0.01 s. ai_core checks sight with a raycast and a
 * field-of-view test. On reaching a patrol point it runs go_to_next_pos to pause and then head to
 * the farther point. Seeing the player runs view_timer to raise det_img.fillAmount, and losing
 * sight runs dec_view_timer to lower it. A full meter calls detect, which ends the game through
 * the player's UI and stops later sight checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
public class ai_patrol : MonoBehaviour
{
    
    public AudioSource src_dialuge;
    public AudioClip [] snd_dialuge;
    public AudioClip [] snd_detect;
    public AudioClip [] snd_alert;
    public float viewRadius;
    public float soundRadius;
    public float viewAngle;
    public List<Transform> visibleTargets = new List<Transform>();
    public float distance_view=50f;
    public GameObject box;
    public GameObject player;
    public kiomarth_controller player_ref;
    public GameObject player_head_point; 
    public GameObject pointofview;
    public Vector3 target_pos;
    [System.Serializable]
    public enum mode{
        idle,
        idle_talk,
        zoorzadan,
        patrol_box,
        patrol_look,
        patrol_normal
    };
    /// <summary>
    /// Read only in initilize, so changing it after Awake does not change speed, animator mode or
    /// patrolling.
    /// </summary>
    public mode  mode_ai;
    public Animator anim;
    public NavMeshAgent agent;
    public float speed;
    /// <summary>
    /// Handle to the running go_to_next_pos coroutine, kept so ai_core can stop it before starting
    /// a new one.
    /// </summary>
    private IEnumerator courtin_go_pos;
    public GameObject patrol1, patrol2;
    public Vector3 pos_patrol;
     /// <summary>
     /// Set in initilize for the three patrol modes. ai_core walks between patrol points only while
     /// it is true.
     /// </summary>
     public bool patroling ;
    /// <summary>
    /// True while go_to_next_pos is pausing at a point, so ai_core does not start a second pause.
    /// </summary>
    public bool wait;
    public float delay_wait;
    public bool is_detecting;
    public Image det_img;
    public Color Color_normal;
    public Color Color_alert;
    public Color Color_detect;
    /// <summary>
    /// in_view and in_out_view record which meter coroutine was started last. chk_view_enemy runs
    /// every 0.1 s, so these flags make view_timer or dec_view_timer start once per change of sight
    /// rather than on every tick.
    /// </summary>
    public bool in_view;
    public bool in_out_view;
    /// <summary>
    /// Handles to the filling and draining coroutines. Each is stopped before the other starts, so
    /// only one changes det_img at a time.
    /// </summary>
    private IEnumerator coutine_view;
    private IEnumerator dec_coutine_view;
    /// <summary>
    /// Runs initilize in Awake, so the agent has a destination and the repeating checks are
    /// scheduled before Start.
    /// </summary>
    private void Awake() {
       initilize();
    }

    void Start()
    {
        
    }

    /// <summary>
    /// Maps mode_ai to an animator "mode" value from 0 to 5 and, for the patrol modes, to a speed.
    /// idle, idle_talk and zoorzadan keep the speed set in the Inspector.
    /// </summary>
    private void initilize()
    {
        if(mode_ai==mode.patrol_normal)
        {
            speed=5f;
            anim.SetInteger("mode",0);         
        }

        if(mode_ai==mode.patrol_box)
        {
            speed=3;
            box.SetActive(true);
            anim.SetInteger("mode",1);

        }
        if(mode_ai==mode.zoorzadan)
        {
            anim.SetInteger("mode",2);
        }
        if(mode_ai==mode.patrol_look)
        {
           speed=5f;
            anim.SetInteger("mode",3);
        }
        if(mode_ai==mode.idle)
        {
            
            anim.SetInteger("mode",4);        
        }
        if(mode_ai==mode.idle_talk)
        {

            anim.SetInteger("mode",5);
             // idle_talk cycles random talk actions every 5 s for as long as the coroutine runs.
             StartCoroutine(set_rn_act());
                   
        }
        
        if(mode_ai==mode.patrol_box || mode_ai==mode.patrol_look || mode_ai==mode.patrol_normal)
        {
            patroling=true;
        }
        
        agent.speed=speed;
        if(patroling)
        {
            // For patrol_box the box is already shown above, so set_box here hides it and the call
            // below shows it again. The net result is the box shown, have_box true and speed 3.
            if(mode_ai==mode.patrol_box)
            {
                set_box();
            }
            // The guard starts by walking to whichever patrol point is farther away.
            pos_patrol=check_long_distance();
            agent.SetDestination(pos_patrol);  
            if(mode_ai==mode.patrol_box)
            {
                set_box();
            }
            anim.SetBool("move",true);
        }


        
        InvokeRepeating("ai_core",0f,0.1f);
        InvokeRepeating("chk_anim_stat",0f,0.01f);
    }

    /// <summary>
    /// Each tick first checks for the player. Once within 2 units of the current patrol point, it
    /// switches pos_patrol to the farther point and, unless already waiting, restarts
    /// go_to_next_pos.
    /// </summary>
    private void ai_core()
    { 
        chk_view_enemy();
        if(Vector3.Distance(transform.position,pos_patrol)<2 && patroling)
        {
           
            // pos_patrol changes here even while waiting. The guard is then far from the new
            // point, so this branch does not fire again until the next arrival. Example: with
            // patrol1 and patrol2 20 units apart, arriving at patrol1 leaves patrol2 as the
            // farther point.
            pos_patrol=check_long_distance();
             if(!wait)
             {
                
                 if(courtin_go_pos!=null)
                {
                StopCoroutine(courtin_go_pos);
                courtin_go_pos=go_to_next_pos();
                StartCoroutine(courtin_go_pos);
                
                }
                else
                {
                    courtin_go_pos=go_to_next_pos();
                    StartCoroutine(courtin_go_pos);
                }
             }
        }
        
    }

    /// <summary>
    /// Feeds the normalised desired velocity of the agent into the animator floats "x" and "y",
    /// damped over 0.1 s. A zero vector stays zero after Normalize, so the else branch eases both
    /// floats to 0 when the agent has no desired motion.
    /// </summary>
    private void chk_anim_stat()
    {
        
       Vector3 local_vel=agent.desiredVelocity;
        local_vel.Normalize();
        if(local_vel!=Vector3.zero)
        {
            anim.SetFloat("y",local_vel.z,0.1f,15f*Time.deltaTime);
            anim.SetFloat("x",local_vel.x,0.1f,15f*Time.deltaTime);
        }
        else
        {
            anim.SetFloat("y",0f,0.1f,15f*Time.deltaTime);
            anim.SetFloat("x",0f,0.1f,15f*Time.deltaTime);
        }
    }

    
   /// <summary>
   /// Pauses at a patrol point: stops the agent, plays a random idle action and maybe a line, and
   /// waits delay_wait seconds. It then resumes toward pos_patrol and clears wait.
   /// </summary>
   IEnumerator go_to_next_pos()
   {
       wait=true;
       agent.isStopped=true;
       // Random.Range with ints excludes the maximum, so act is 1 or 2.
       int rnd_act=Random.Range(1,3);
       anim.SetInteger("act",rnd_act);
       anim.SetBool("move",false);
       say_dialuge();
       yield return new WaitForSeconds(delay_wait);
       anim.SetBool("move",true);
       // Reapplies speed, which set_box may have changed.
       agent.speed=speed;
       agent.SetDestination(pos_patrol);
       agent.isStopped=false;
        wait=false;
       
       
   }
   public void say_dialuge()
   {
       // Gives a value from 0 to 3, so a line plays on 0 or 1, half the time, and only when
       // snd_dialuge has clips.
       int rnd_snd=Random.Range(0,4);
       if(rnd_snd<2)
       {
           if(snd_dialuge!=null && snd_dialuge.Length!=0)
           {
           src_dialuge.clip=snd_dialuge[Random.Range(0,snd_dialuge.Length)];
           src_dialuge.Play();
           }
       }
  

   }

   /// <summary>
   /// Toggles the carried box by its hierarchy visibility and keeps the animator's have_box flag
   /// and speed in step: 3 with the box, 5 without. The new speed reaches the agent when
   /// go_to_next_pos resumes.
   /// </summary>
   public void set_box()
   {
       if(box.activeInHierarchy)
       {
            box.SetActive(false);
            anim.SetBool("have_box",false);
            speed=5f;
       }
       else
       {
           box.SetActive(true);
           anim.SetBool("have_box",true);
           speed=3;
       }
   }
   /// <summary>
   /// Returns the patrol point farther from the guard, and patrol2 on a tie. Example: patrol1 8
   /// units away and patrol2 1.5 units away gives patrol1.
   /// </summary>
   private Vector3 check_long_distance()
   {
        Vector3 target;
        float m_distance1=Vector3.Distance(patrol1.transform.position,transform.position);
        float m_distance2=Vector3.Distance(patrol2.transform.position,transform.position);
        if( m_distance1 > m_distance2)
            {
                target=patrol1.transform.position;
            }
            else
            {
                target=patrol2.transform.position;
            }
            return target;
   }


   IEnumerator set_rn_act()
   {
       bool looping=false;
        // looping is never changed, so the loop picks act 1 to 4 every 5 s until the coroutine is
        // stopped or the object is disabled.
        while (!looping)
        {
            int rnd_act=Random.Range(1,5);
            anim.SetInteger("act",rnd_act); 
            yield return new WaitForSeconds (5f);
        } 
   }

   private void chk_view_enemy()
   {
       // Once detect has set is_detecting, sight checks stop for good.
       if(is_detecting){return;}

       // The first check finds the Player-tagged object and caches its head_point head and its
       // kiomarth_controller.
       if(player==null)
       {
           player=GameObject.FindWithTag("Player");
           player_head_point=player.GetComponent<head_point>().head;
           player_ref=player.GetComponent<kiomarth_controller>();
           
       }

       RaycastHit hit;
       // Casts from the eye point toward the player's head. The first collider hit decides
       // visibility, so an object between them blocks sight. If nothing is hit, the meter is left
       // as it is.
       if(Physics.Raycast(pointofview.transform.position,player_head_point.transform.position - pointofview.transform.position ,out hit))
       {
           // Compares the tag of the root, so a hit on any child collider of the player counts.
           if(hit.collider.transform.root.tag=="Player")
           {
               player_ref.ui.sight_pos=pointofview.transform.position;
                       if(chk_fieldofview())
                        {
                            // in_view stays true while view_timer runs and after it ends, so the
                            // fill starts only on the change from unseen to seen.
                            if(!in_view)
                            {
                                if(dec_coutine_view!=null)
                                {
                                    StopCoroutine(dec_coutine_view);
                                }
                                if(coutine_view!=null)
                                {
                                    StopCoroutine(coutine_view);
                                    coutine_view=view_timer();
                                    StartCoroutine(coutine_view);
                                }
                                else
                                {
                                coutine_view=view_timer();
                                StartCoroutine(coutine_view);
                                }
                            }
                        }
                        else
                        {
                            // A player on a clear line but outside the cone or range is treated as
                            // unseen: the fill stops and draining starts once.
                            if(!in_out_view)
                            {
                                if(coutine_view!=null)
                                {
                                 StopCoroutine(coutine_view);
                                }

                                if(dec_coutine_view!=null)
                                {
                                    StopCoroutine(dec_coutine_view);
                                    dec_coutine_view=dec_view_timer();
                                    StartCoroutine(dec_coutine_view);
                                }
                                else
                                {
                                dec_coutine_view=dec_view_timer();
                                StartCoroutine(dec_coutine_view);
                                }
                            }
                        }    
           }
           else
           {
                            // Something else is hit first, so the meter drains just as when the
                            // player is out of view.
                            if(!in_out_view)
                            {
                                if(coutine_view!=null)
                                {
                                 StopCoroutine(coutine_view);
                                }
                                
                                if(dec_coutine_view!=null)
                                {
                                    StopCoroutine(dec_coutine_view);
                                    dec_coutine_view=dec_view_timer();
                                    StartCoroutine(dec_coutine_view);
                                }
                                else
                                {
                                dec_coutine_view=dec_view_timer();
                                StartCoroutine(dec_coutine_view);
                                }
                            }
           }
       }
       
   }

   /// <summary>
   /// Fills det_img from its current amount by 0.03 every 0.1 s. From empty it takes 34 steps,
   /// about 3.4 s, to reach 1.
   /// </summary>
   private IEnumerator view_timer()
   {
       in_view=true;
       in_out_view=false;
      
       float m_value=det_img.fillAmount;
        while(m_value<1f)
        {
            yield return new WaitForSeconds(0.1f);
            m_value+=0.03f;
            // The test reads the amount applied on the previous step, so the reaction starts one
            // step after the meter passes 0.2, which is the eighth step from empty. The guard then
            // plays an alert line if none is playing, turns toward the player on the horizontal
            // plane and stops the agent.
            if(det_img.fillAmount>0.2f)
            {
                if(!src_dialuge.isPlaying)
                { 
                 if(snd_alert.Length!=0)
                {
                    src_dialuge.clip=snd_alert[Random.Range(0,snd_alert.Length)];
                    src_dialuge.Play();
                     

                }
                }
                Vector3 direction=player.transform.position-transform.position;
                direction.y=0;
                transform.rotation=Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(direction),Time.time*1f);
                anim.SetBool("alert",true);
                agent.isStopped=true;
               
            }  
            det_img.fillAmount=m_value;
            det_img.color=Color_alert;
        }
        // Detection happens only if the player is still marked in view when the fill reaches 1.
        if(in_view)
        {
            det_img.color=Color_detect;
            detect();

         }
   }
   /// <summary>
   /// Drains the meter after losing sight. It waits 4 s, drops the alert pose and resumes the agent
   /// 0.2 s later, then lowers the fill by 0.08 every 0.1 s. From full this takes 13 steps, about
   /// 1.3 s, before the fill is set to exactly 0 and the normal colour returns.
   /// </summary>
   private IEnumerator dec_view_timer()
   {
       in_view=false;
       in_out_view=true;

       yield return new WaitForSeconds(4f);
       anim.SetBool("alert",false);
       anim.SetTrigger("alert_triger");
       yield return new WaitForSeconds(0.2f);
       agent.isStopped=false;
       float m_value=det_img.fillAmount;
        while(m_value>0)
        {
            yield return new WaitForSeconds(0.1f);
            m_value-=0.08f;
            det_img.fillAmount=m_value;
            det_img.color=Color_alert;
        }
        det_img.fillAmount=0f;
        det_img.color=Color_normal;
   }

   private bool chk_fieldofview()
   {
       bool ret=false;
       Vector3 dirToTarget=player.transform.position-transform.position;
       float angle = Vector3.Angle( dirToTarget, transform.forward );   
       // Vector3.Angle is unsigned, from 0 to 180, so this accepts targets up to 70 degrees either
       // side of forward, a 140 degree cone. The player must also be closer than distance_view,
       // which is 50 by default.
       if ((angle >= -70f && angle <= 70f) && Vector3.Distance(player.transform.position,transform.position)<distance_view )
        	{
            ret=true;		
		    }
            return ret;
   }

   private bool chk_snd_enemy()
   {
       bool m_ret=false;
       return m_ret;
   }

   /// <summary>
   /// Runs only once, because is_detecting blocks repeats here and ends later sight checks. It
   /// drops the box, plays the detect animation and sound, and stops the guard facing the player.
   /// It then has the player's UI show game over and look at this guard.
   /// </summary>
   private void detect()
   {
       if(!is_detecting)
       {
        is_detecting=true;
        box.SetActive(false);
        anim.SetTrigger("detect");
        agent.isStopped=true; 
        transform.LookAt(player.transform);
        if(snd_detect!=null && snd_detect.Length!=0)
        {
        src_dialuge.clip=snd_detect[Random.Range(0,snd_detect.Length)];  
        src_dialuge.Play();
        }
        player_ref.ui.show_game_over();
        player_ref.ui.lookat_ai(transform);
       }
   }



}
