using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A squad member: walks where it is ordered with its NavMeshAgent, stacks on a door and reports
/// ready to it, follows the player, covers target_look_point once back at pos_alert, cuffs a
/// surrendered person, and shoots the enemy it is given, or a thief of the squad's list in sight,
/// until that enemy dies or surrenders.
/// </summary>
public class swat_ai_controler : MonoBehaviour
{
    public GameObject enemy;
    public bool alert;
    public bool have_enemy;
    public bool aresting;
    public bool dead;
    public Animator anim;
    public NavMeshAgent agent;
    public brain_swat_ai brain;
    public Vector3 pos_alert;
    public Vector3 target_look_point;
    public Transform follow_target;
    public float follow_distance = 3;
    public float arrive_distance = 0.5f;
    public float damage = 40;
    public float fire_rate = 0.5f;
    public float turn_speed = 5;
    public float smoke_radius = 6;
    public float view_distance = 15;
    // Layers that block the view (walls); other colliders do not.
    public LayerMask block_mask;
    door_sw_ctrl door_target;
    float next_shot;

    void Update()
    {
        if (dead) return;
        anim.SetFloat("speed", agent.velocity.magnitude);
        if (!have_enemy && !aresting) find_enemy();
        if (have_enemy)
        {
            fight();
        }
        else if (follow_target != null)
        {
            if (flat_distance(follow_target.position) > follow_distance)
            {
                agent.isStopped = false;
                agent.SetDestination(follow_target.position);
            }
            else
            {
                agent.isStopped = true;
            }
        }
        else if (alert && !aresting && arrived(pos_alert))
        {
            face(target_look_point);
        }
    }

    void fight()
    {
        health_npc enemy_health = enemy.GetComponent<health_npc>();
        arest_controller enemy_arest = enemy.GetComponent<arest_controller>();
        if (enemy_health.dead || (enemy_arest != null && enemy_arest.taslim))
        {
            have_enemy = false;
            enemy = null;
            return;
        }
        face(enemy.transform.position);
        if (Time.time >= next_shot)
        {
            next_shot = Time.time + fire_rate;
            anim.SetTrigger("fire");
            enemy_health.apply_damage("Hips", (enemy.transform.position - transform.position).normalized, enemy.transform.position, damage, gameObject);
        }
    }

    /// <summary>
    /// Takes the first thief of brain.dozds that is alive, has not surrendered and is in sight.
    /// </summary>
    void find_enemy()
    {
        foreach (dozd_controler d in brain.dozds)
        {
            if (d != null && !d.GetComponent<health_npc>().dead && !d.arest_ctrl.taslim
                && flat_distance(d.transform.position) <= view_distance
                && !Physics.Linecast(transform.position + Vector3.up * 1.5f, d.transform.position + Vector3.up * 1.5f, block_mask))
            {
                enemy = d.gameObject;
                have_enemy = true;
                return;
            }
        }
    }

    void face(Vector3 point)
    {
        Vector3 dir = point - transform.position;
        dir.y = 0;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), turn_speed * Time.deltaTime);
    }

    float flat_distance(Vector3 point)
    {
        Vector3 d = point - transform.position;
        d.y = 0;
        return d.magnitude;
    }

    bool arrived(Vector3 point)
    {
        return flat_distance(point) <= agent.stoppingDistance + arrive_distance;
    }

    /// <summary>
    /// A new move cancels the previous walk, follow or cuffing.
    /// </summary>
    public void go_to_pos(Vector3 pos)
    {
        StopAllCoroutines();
        follow_target = null;
        aresting = false;
        agent.isStopped = false;
        agent.SetDestination(pos);
    }

    public void go_to_pos_and_ready(Transform pos, int index, door_sw_ctrl door)
    {
        go_to_pos(pos.position);
        door_target = door;
        StartCoroutine(ready_walk(pos, index, door));
    }

    IEnumerator ready_walk(Transform pos, int index, door_sw_ctrl door)
    {
        while (!arrived(pos.position))
        {
            yield return null;
        }
        agent.isStopped = true;
        transform.rotation = pos.rotation;
        door.swat_ready[index] = true;
        door.chk_all_ready();
    }

    public void arest_it(arest_controller target)
    {
        go_to_pos(target.transform.position);
        aresting = true;
        StartCoroutine(arest_walk(target));
    }

    IEnumerator arest_walk(arest_controller target)
    {
        while (flat_distance(target.transform.position) > agent.stoppingDistance + 1)
        {
            yield return null;
        }
        agent.isStopped = true;
        anim.SetBool("aresting", true);
        target.arest();
        // arest_controller shows the cuffs 2.3 s later.
        yield return new WaitForSeconds(2.3f);
        anim.SetBool("aresting", false);
        aresting = false;
    }

    /// <summary>
    /// Event of the "smoke_room" clip that door_sw_ctrl.go_go_go plays on a gas breach: the grenade
    /// smokes everyone within smoke_radius of the room being cleared.
    /// </summary>
    public void smoke_room()
    {
        anim.SetBool("smoke_room", false);
        room_pos room = door_target.room_pos_right;
        if (door_target.hit_left) room = door_target.room_pos_left;
        arest_controller[] people = FindObjectsOfType<arest_controller>();
        for (int i = 0; i < people.Length; i++)
        {
            if (Vector3.Distance(people[i].transform.position, room.transform.position) < smoke_radius)
            {
                people[i].smoked();
            }
        }
    }

    public void dead_action()
    {
        dead = true;
        have_enemy = false;
        StopAllCoroutines();
        agent.enabled = false;
        anim.enabled = false;
    }
}
