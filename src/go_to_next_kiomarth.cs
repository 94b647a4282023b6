using UnityEngine;

public class go_to_next_kiomarth : MonoBehaviour
{
    public loading_next_lvl loader;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        // Every Player entry calls Starter; repeat entries are not guarded.
        if (other.CompareTag("Player"))
        {
            loader.Starter();
        }
    }
}
