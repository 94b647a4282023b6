/*
 * Gives the Rigidbody one push at start along its local negative x axis, scaled by power.
 */
using UnityEngine;

public class force_object : MonoBehaviour
{
    private Rigidbody rb;
    public float power;


    private void Start()
    {
        rb = GetComponent<Rigidbody>();

        rb.AddRelativeForce(Vector3.right * -power);
    }
}
