using UnityEngine;

/// <summary>
/// Only holds a head GameObject reference, with no behaviour of its own.
/// </summary>
public class head_point : MonoBehaviour
{
    public GameObject head;

    // Start is called before the first frame update
    void Start()
    {
    }
}
