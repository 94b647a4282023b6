using UnityEngine;

/// <summary>
/// Holds an elevator reference; no logic of its own.
/// </summary>
public class manager_mission2 : MonoBehaviour
{
    public asansor asansor;

    // Start is called before the first frame update
    void Start()
    {
        
    }

}
