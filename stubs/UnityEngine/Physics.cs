// Stand-in for UnityEngine's colliders, triggers and Physics.Raycast (Unity can't be had here): written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine
{
    // Shapes are taken in world space as a sphere or an axis-aligned box (a turned box counts by
    // its axis-aligned bounds).
    public abstract class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        public bool isTrigger;

        protected Collider()
        {
            Physics.Init();
            all.Add(this);
        }

        internal bool live
        {
            get
            {
                // Destroy takes effect before the next physics step, as in Unity.
                return !destroyed && gameObject.inScene && gameObject.activeInHierarchy
                    && !Host.destroyQueue.Contains(this) && !Host.destroyQueue.Contains(gameObject);
            }
        }

        internal abstract void Bounds(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                var p = transform.TransformPoint(corner);
                min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }

        internal float worldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            var r = worldRadius * Vector3.one;
            min = worldCenter - r;
            max = worldCenter + r;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>
    /// This stub fills in only point and collider, while Unity's RaycastHit also carries distance,
    /// normal and more.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        // Pairs of colliders (by instance id) that overlapped at the last step.
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static bool hooked;

        internal static void Init()
        {
            if (hooked) return;
            hooked = true;
            // Triggers are checked once per host update, just before it. Unity instead runs its
            // physics and trigger messages in the fixed-timestep loop, which can run zero or
            // several times in one frame.
            Host.beforeUpdate += dt => Step();
            Host.reset += () => Collider.all.RemoveAll(c => c.destroyed);
        }

        // Sends OnTriggerEnter to both objects for each pair that starts to overlap; at least one
        // of the two must be a trigger.
        static void Step()
        {
            Collider.all.RemoveAll(c => c.destroyed);
            var live = Collider.all.FindAll(c => c.live);
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Unity also needs a Rigidbody on one of the two objects before it sends
                    // trigger messages, and it filters pairs by the layer collision matrix. This
                    // stub needs neither, and it never sends OnTriggerStay or OnTriggerExit.
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !a.isTrigger && !b.isTrigger || !Overlap(a, b)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a, b));
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in entered)
            {
                Send(a.gameObject, b);
                Send(b.gameObject, a);
            }
        }

        static void Send(GameObject go, Collider other)
        {
            foreach (var c in go.components.ToArray()) if (!c.destroyed) Messages.Send(c, "OnTriggerEnter", other);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                float r = sa.worldRadius + sb.worldRadius;
                return (sa.worldCenter - sb.worldCenter).sqrMagnitude <= r * r;
            }
            if (b is SphereCollider) { var t = a; a = b; b = t; }
            b.Bounds(out var min, out var max);
            if (a is SphereCollider s)
            {
                var c = s.worldCenter;
                var closest = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
                return (closest - c).sqrMagnitude <= s.worldRadius * s.worldRadius;
            }
            a.Bounds(out var amin, out var amax);
            return amin.x <= max.x && amax.x >= min.x && amin.y <= max.y && amax.y >= min.y && amin.z <= max.z && amax.z >= min.z;
        }

        // The nearest collider on the masked layers that the ray enters within maxDistance; a
        // collider the ray starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool hit = false;
            foreach (var c in Collider.all.ToArray())
            {
                if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d = c is SphereCollider s ? HitSphere(ray, s) : HitBox(ray, c);
                if (d >= 0 && d <= best)
                {
                    best = d;
                    hit = true;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * d, collider = c };
                }
            }
            return hit;
        }

        static float HitSphere(Ray ray, SphereCollider s)
        {
            var oc = ray.origin - s.worldCenter;
            float r = s.worldRadius;
            float b = Vector3.Dot(oc, ray.direction);
            float disc = b * b - (oc.sqrMagnitude - r * r);
            if (disc < 0) return -1;
            return -b - Mathf.Sqrt(disc);
        }

        static float HitBox(Ray ray, Collider c)
        {
            c.Bounds(out var min, out var max);
            float tmin = float.MinValue, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
                tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : -1;
        }
    }
}
