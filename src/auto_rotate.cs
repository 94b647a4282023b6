/*
 * Turns this object once a second to face the camera around the vertical axis only. It also tints
 * its child RawImages: color_norm while the tagged player's charcontroller reports use_glass with
 * glass_charge above 0, and color_fade otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class auto_rotate : MonoBehaviour
{
    public  GameObject cam;
    public bool using_eynak;
    public GameObject player;
    public charcontroller player_controller;
    public RawImage[] images;
    public Color color_fade;
    public Color color_norm;
    // Start is called before the first frame update
    void Start()
    {
        // The first call comes after 1 second, by which point the player lookup below has run.
        InvokeRepeating("set_rotation", 1, 1);
        player = GameObject.FindWithTag("Player");
        if (player != null)
        {
            if (player.GetComponent<charcontroller>() != null)
            {
                player_controller = player.GetComponent<charcontroller>();
                using_eynak = true;
                images = GetComponentsInChildren<RawImage>();
                for (int i = 0; i < images.Length; i++) images[i].color = color_fade;
            }
        }
    }
    public void set_rotation() {
       
        if (using_eynak) {
            if (player_controller.use_glass && player_controller.glass_charge > 0)
            {
                if (images.Length != 0) for (int i = 0; i < images.Length; i++) images[i].color = color_norm;
            }
            else {
                if (images.Length != 0) for (int i = 0; i < images.Length; i++) images[i].color = color_fade;

            }
        }
        // Camera.main is used when no cam is assigned, and the lookup repeats on each call until
        // one exists.
        if (cam == null) { if (Camera.main != null) cam = Camera.main.gameObject; }
        if (cam != null) {
            if (cam.activeInHierarchy) {
                Vector3 v = cam.transform.position - transform.position;
                // Zeroing y keeps the look direction level, so only yaw changes; Slerp with t = 1
                // returns wantedRotation itself.
                v.y = 0.0f;
                Quaternion wantedRotation = Quaternion.LookRotation(v);
                transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, 1);

            }
        }
    }
}
