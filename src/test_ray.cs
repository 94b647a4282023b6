/*
 * Each frame stores in enemy the nearest object tagged "enemy" that is alive, has taslim false,
 * and is the first thing a forward ray hits within 100 units. Candidates are compared by squared
 * distance first, so the raycast runs only for ones closer than the best so far. enemy becomes
 * null when none qualifies.
 */
using UnityEngine;

public class test_ray : MonoBehaviour {
    public GameObject enemy;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        enemy = FindClosestTarget("enemy");


  


    }

    GameObject FindClosestTarget(string trgt)
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(trgt);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            // Squared distance keeps the same order without a square root; Mathf.Infinity lets the
            // first candidate pass.
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                if (go.GetComponent<health_npc>() != null)
                {
                    if (go.GetComponent<health_npc>().dead == false && go.GetComponent<arest_controller>().taslim == false)
                    {
                        RaycastHit hit;

                        // Without the "act" layer, objects on it neither block nor receive the
                        // ray.
                        int layerMask = 1 << LayerMask.NameToLayer("act");

                        // Invert the mask so the ray hits everything except the "act" layer.
                        layerMask = ~layerMask;

                        // The ray goes along transform.forward, not toward go, so a target counts
                        // only if it lies straight ahead.
                        if (Physics.Raycast(transform.position, transform.forward, out hit, 100f, layerMask))
                        {
                            // Comparing the collider's root lets a hit on any child collider of
                            // the enemy count.
                            if (hit.collider.transform.root.tag == trgt && hit.collider.transform.root.gameObject == go)
                            {
                                if (trgt == "enemy")
                                {
                                    Debug.DrawRay(transform.position, transform.forward * hit.distance, Color.red, 3f);
                                }
                                closest = go;
                                distance = curDistance;
                            }
                        }
                    }
                }
            }
        }
        return closest;

    }
}
