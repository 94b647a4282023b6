using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn; // Optional: if set, SetTarget will be called in this object with the object as a parameter
        // this is useful to make the spot the main character should walk to.

        public float surfaceOffset = 1.5f; // This can be used to make sure the object is not placed

        private void Update()
        {
            if(!Input.GetMouseButtonDown(0))
            {
                return;
            }


            // Needs a camera tagged MainCamera; the ray runs through the cursor.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            if(!Physics.Raycast(ray, out hit))
            {
                return;
            }

            // The offset follows the surface normal, so on a wall the target stands 1.5 units out
            // from it.
            transform.position = hit.point + hit.normal*surfaceOffset; // leaving a small gap off the ground in case placed on uneven ground.

            if (setTargetOn != null)
            {
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
