/*
 * Holds a cam reference; Awake and Start do nothing.
 */
using UnityEngine;

public class cam_initilizer : MonoBehaviour
{
    public GameObject cam;
    void Awake()
    {
  
    }
    void Start()
    {
    }
}
