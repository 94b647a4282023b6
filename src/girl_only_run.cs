using UnityEngine;

public class girl_only_run : MonoBehaviour
{
    public float speed;

    public charcontroller player;
    // Start is called before the first frame update
    void Start()
    {
        // Removed 10 seconds after spawn, whatever distance it has covered.
        Destroy(gameObject,10);
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along local forward at speed units per second, independent of frame rate.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

    }
}
