using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public float surfaceOffset = 1.5f;
        //Place the script on the camera
        // optionally provide a target to move to the mouse click position.
        public GameObject setTargetOn;

        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                var hit = new RaycastHit();
                // Needs a camera tagged MainCamera, and hits only colliders.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                {
                    // Places the object 1.5 units by default off the hit surface, along its
                    // normal.
                    transform.position = hit.point + hit.normal*surfaceOffset;
                    
                    if (setTargetOn != null)
                    {
                        // setTargetOn needs a SetTarget method that takes a Transform. Without
                        // one, SendMessage logs an error.
                        setTargetOn.SendMessage("SetTarget", transform);
                    }
                }
            }
        }
    }
}
