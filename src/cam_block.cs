using UnityEngine;

/// <summary>
/// Pulls the camera in while it overlaps anything not on layer 9, and restores it on exit.
/// </summary>
public class cam_block : MonoBehaviour
{
    public tps_swat_controller player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any exiting collider restores the normal camera, even if another still overlaps.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        player.in_wall = false;
        player.changecamera_pos_normal();
    }
    private void OnTriggerStay( Collider other)
    {
         if (other.gameObject.layer != 9)
         {
             player.in_wall = true;
             player.changecamera_pos_wall();
         }
    }
}
