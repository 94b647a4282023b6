/*
 * Each frame pulls this camera toward its parent when geometry blocks the line from the parent to
 * the full-length offset.
 */
using UnityEngine;

public class camera_kiomarth_collision : MonoBehaviour
{
   public float min_dis;
    public float max_dis;
    public float smooth;
    public Vector3 dolly_dir;
    public Vector3 dolly_acj;
    public float dist;

    void Awak()
    {
        dolly_dir = transform.localPosition.normalized;
        dist = transform.localPosition.magnitude;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        dolly_dir = transform.localPosition.normalized;
        dist = transform.localPosition.magnitude;
        Vector3 desireCameraClipPoint = transform.parent.TransformPoint(dolly_dir * max_dis);
        RaycastHit hit;
        if (Physics.Linecast(transform.parent.position, desireCameraClipPoint,out hit)) {
            // With min_dis 1 and max_dis 4, a hit at 2.5 gives a distance of 2.5 and a hit at 0.3
            // gives 1.
            dist = Mathf.Clamp(hit.distance, min_dis, max_dis);
        }else {
           dist = max_dis;
        }
        // Lerping by deltaTime × smooth eases toward the target distance over several frames.
        transform.localPosition = Vector3.Lerp(transform.localPosition, dolly_dir * dist,Time.deltaTime * smooth);
    }
}
