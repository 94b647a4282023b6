using UnityEngine;

/// <summary>
/// Holds an Animator and a label for a gun, with no behaviour of its own.
/// </summary>
public class guns : MonoBehaviour
{
    public Animator anim;

    public string name;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
