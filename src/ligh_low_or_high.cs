using UnityEngine;

/// <summary>
/// Holds low and high light sets; this class does nothing with them.
/// </summary>
public class ligh_low_or_high : MonoBehaviour {
    public GameObject[] light_low;
    public GameObject[] light_high;

    // Start is called before the first frame update
    void Start() {
    }
}
