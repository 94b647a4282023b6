using UnityEngine;

/// <summary>
/// Holds a joystick and animator reference but doesn't read either.
/// </summary>
public class controller_test : MonoBehaviour
{
    public VirtualJoystick joy_movement;
    public Animator myanim;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
