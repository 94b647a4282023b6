/*
 * Drives a cutscene character from mood each frame. idle and dast stop the NavMeshAgent, and walk
 * resumes it toward target. Each mood sets its own animator bool and clears the other two.
 */
using UnityEngine;
using UnityEngine.AI;

public class tps_cinematic : MonoBehaviour {
    [System.Serializable]
    public enum halat
    {
        idle,walk,dast
    };

    public Animator anim;
    public NavMeshAgent agent;

    public halat mood;
    public GameObject target;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(mood == halat.idle)
        {
            agent.isStopped = true;
            anim.SetBool("walk", false);
            anim.SetBool("dast", false);
            anim.SetBool("idle", true);
        }
        if (mood == halat.walk)
        {
            agent.isStopped = false;
            anim.SetBool("idle", false);
            anim.SetBool("dast", false);
            anim.SetBool("walk", true);
            // The destination is refreshed every frame, so a moving target is followed.
            agent.SetDestination(target.transform.position);
        }
        if (mood == halat.dast)
        {
            anim.SetBool("idle", false);
            anim.SetBool("walk", false);
            anim.SetBool("dast", true);
            agent.isStopped = true;
        }
    }
}
