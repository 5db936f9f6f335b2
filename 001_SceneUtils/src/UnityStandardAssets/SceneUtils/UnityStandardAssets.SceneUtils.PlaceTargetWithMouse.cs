using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    /// <summary>
    /// Moves this object to the clicked surface point and can pass it on as a target.
    /// </summary>
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public float surfaceOffset = 1.5f;
        // this is used if you want to constantly
        // orient something towards the target position,
        // eg, a gun turret or a searchlight
        public GameObject setTargetOn;


        void Update ()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            // transform the position of the mouse cursor to
            // a position in the world
            Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
            RaycastHit hit;
            // Clicks that hit no collider leave the marker where it is.
            if( !Physics.Raycast(ray, out hit) )
            {
                return;
            }
            // Lifts the marker off the surface along its normal, e.g. 1.5 units straight up from a
            // flat floor.
            transform.position = hit.point + hit.normal*surfaceOffset ;

            if (setTargetOn)
            {
                // SendMessage needs a SetTarget method on the receiver, or Unity logs an error.
                setTargetOn.SendMessage ("SetTarget", transform);
            }
        }
    }
}
