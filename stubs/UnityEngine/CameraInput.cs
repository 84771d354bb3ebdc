// Stand-in for UnityEngine's Camera, Screen, Input, RectTransformUtility and EventSystem (Unity can't be had here): written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
    // A perspective camera looking down its transform's forward (+z), with a vertical field of view.
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // The first enabled Camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (var go in Host.objects)
                {
                    if (!go.inScene || !go.activeInHierarchy || go.tag != "MainCamera") continue;
                    foreach (var c in go.components) if (c is Camera cam && !cam.destroyed && cam.enabled) return cam;
                }
                return null;
            }
        }

        float tanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        // A ray from the camera through a screen pixel (0,0 bottom left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            var dir = new Vector3((pos.x / Screen.width * 2f - 1f) * tanHalf * aspect, (pos.y / Screen.height * 2f - 1f) * tanHalf, 1f);
            return new Ray(transform.position, transform.rotation * dir);
        }

        // Screen pixels of a world point; z is its depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((v.x / (v.z * tanHalf * aspect) + 1f) * 0.5f * Screen.width, (v.y / (v.z * tanHalf) + 1f) * 0.5f * Screen.height, v.z);
        }
    }

    public static class Screen
    {
        // Setters are stand-in only: the host picks the screen size.
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public struct Touch { public int fingerId; }

    // Fed by the host before a frame; clicks and touches last until the end of that frame.
    public static class Input
    {
        static bool _leftDown;
        static readonly List<Touch> _touches = new List<Touch>();

        static Input()
        {
            Host.endOfFrame += dt => { _leftDown = false; _touches.Clear(); };
            Host.reset += () => { _leftDown = false; _touches.Clear(); mousePosition = Vector3.zero; };
        }

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return _touches.Count; } }
        public static Touch GetTouch(int index) { return _touches[index]; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _leftDown; }

        /// <summary>Stand-in only: moves the mouse, and presses the left button this frame if leftDown.</summary>
        public static void SetMouse(Vector3 position, bool leftDown)
        {
            mousePosition = position;
            _leftDown |= leftDown;
        }

        /// <summary>Stand-in only: a finger touching the screen this frame.</summary>
        public static void AddTouch(int fingerId) { _touches.Add(new Touch { fingerId = fingerId }); }
    }

    public static class RectTransformUtility
    {
        // With no camera (a screen-space overlay canvas) world units are screen pixels.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        // Where the screen point's ray meets the rect's plane, in the rect's local space; false if it
        // misses. With no camera the ray runs straight along +z through the pixel.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            var ray = cam == null ? new Ray(screenPoint, Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            var normal = rect.rotation * Vector3.forward;
            float facing = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(facing) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - ray.origin, normal) / facing;
            if (cam != null && t < 0) return false;
            localPoint = rect.InverseTransformPoint(ray.origin + ray.direction * t);
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> _enabled = new List<EventSystem>();

        /// <summary>Stand-in only: the host says whether the pointer is over a UI object.</summary>
        public bool pointerOverUI;

        // The first enabled EventSystem still alive, or null when there is none.
        public static EventSystem current
        {
            get
            {
                _enabled.RemoveAll(e => e == null);
                return _enabled.Count > 0 ? _enabled[0] : null;
            }
        }

        void OnEnable() { _enabled.Add(this); }
        void OnDisable() { _enabled.Remove(this); }

        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
    }
}
