using UnityEngine;
/// <summary>
/// Logs touch events only.
/// </summary>
public class mobile_touch : MonoBehaviour
{
    public void on_touch()
    {
        Debug.Log("touch");
    }

    public void no_touch()
    {
        Debug.Log("not touch");
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
