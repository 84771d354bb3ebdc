/*
 * Turns a left mouse press on the floor into a tap. Each frame it casts a ray from the main camera
 * through the mouse position; when the ray hits, within 100 units, a Floor-layer collider named
 * TapListener, the hit point is queued in BFTapQueue.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using utility;

namespace gameplay
{
    public class TapListener : MonoBehaviour
    {
        private static int FloorLayerMask;

        void Awake()
        {
            FloorLayerMask = LayerMask.GetMask("Floor");
        }

        // Use this for initialization
        void Start()
        {
        }

        bool IsPointerOverUIObject()
        {
            // Only the first touch is checked; with no touch, the frame is never treated as over
            // UI.
            if (Input.touchCount <= 0)
                return false;
            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
        // Update is called once per frame
        void Update()
        {
            if (IsPointerOverUIObject())
            {
                return;
            }


            RaycastHit hit;
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100, FloorLayerMask) && hit.collider.name == "TapListener")
            {
                BFTapQueue.getInstance().Add(hit.point);
            }
        }
    }
}
