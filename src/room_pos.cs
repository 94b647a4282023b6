/*
 * Only stores two assigned GameObject arrays; it has no behaviour.
 */
using UnityEngine;

public class room_pos : MonoBehaviour
{
    public GameObject[] pos;
    public GameObject[] targets;

    void Start()
    {
        
    }


}
