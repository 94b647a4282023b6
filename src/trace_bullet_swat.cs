/*
 * Casts a ray that collects every collider hit within the distance and layer mask, returned sorted
 * nearest first.
 */
using UnityEngine;
using System.Linq;


public class trace_bullet_swat : MonoBehaviour
{
    public RaycastHit[] tracing_multy(Vector3 start, Vector3 direction, float distance, LayerMask layer)
    {
        var hits = Physics.RaycastAll(start, direction, distance, (int)layer)
            .OrderBy(h => h.distance)
            .ToArray();

        return hits;
    }
}
