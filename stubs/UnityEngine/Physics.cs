// Stand-in for UnityEngine physics: colliders as boxes and spheres (a mesh collider as its mesh bounds), raycasts, overlaps and trigger enter messages; no dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layers by name; the first five are Unity's built-in ones.
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Trigger", "Troops", "Story", "Soldier" };
        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        internal Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.m_Parent) { Component r = t.gameObject.GetComponent(typeof(Rigidbody)); if (r != null) return (Rigidbody)r; } return null; }
        }
        internal bool Active { get { return m_Enabled && Alive(this) && gameObject.activeInHierarchy; } }

        // A local-space box for boxes and meshes; spheres override the tests.
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
        /// <summary>
        /// Unity returns an empty box here when the collider is disabled or its object is inactive.
        /// This stub always builds the box from LocalBox through the full transform.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Bounds lb = LocalBox, b = new Bounds(transform.TransformPoint(lb.min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lb.min.x : lb.max.x, (i & 2) == 0 ? lb.min.y : lb.max.y, (i & 4) == 0 ? lb.min.z : lb.max.z)));
                return b;
            }
        }

        internal virtual bool RaycastWorld(Ray ray, float maxDistance, out float distance)
        {
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
            Bounds lb = LocalBox;
            float tmin = 0f, tmax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1E-9f)
                {
                    if (o[i] < lb.min[i] || o[i] > lb.max[i]) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lb.min[i] - o[i]) / d[i], t2 = (lb.max[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) { distance = 0f; return false; }
            }
            distance = tmin;
            return true;
        }

        internal virtual bool OverlapsSphere(Vector3 center, float radius) { return bounds.SqrDistance(center) <= radius * radius; }
        internal virtual bool Overlaps(Collider other)
        {
            return other is SphereCollider s ? OverlapsSphere(s.WorldCenter, s.WorldRadius) : bounds.Intersects(other.bounds);
        }

        /// <summary>
        /// A ray that starts inside the collider hits at distance 0 here, because boxes start tmin
        /// at 0 and spheres take t = 0 when c &lt;= 0. Unity does not detect a collider that
        /// contains the ray's origin. The hit's normal also stays zero, where Unity gives the
        /// surface normal.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float d;
            if (!Active || !RaycastWorld(ray, maxDistance, out d)) return false;
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2f); } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        internal override bool RaycastWorld(Ray ray, float maxDistance, out float distance)
        {
            Vector3 oc = ray.origin - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
            float disc = b * b - c;
            distance = 0f;
            if (disc < 0f) return false;
            float t = c <= 0f ? 0f : -b - (float)Math.Sqrt(disc);
            if (t < 0f || t > maxDistance) return false;
            distance = t;
            return true;
        }
        internal override bool OverlapsSphere(Vector3 c, float r) { float rr = WorldRadius + r; return (WorldCenter - c).sqrMagnitude <= rr * rr; }
        internal override bool Overlaps(Collider other) { return other.OverlapsSphere(WorldCenter, WorldRadius); }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// A collider with no mesh gets a zero-size box at its local origin, so a ray or overlap
        /// through that point still counts. In Unity, a mesh collider without a mesh collides with
        /// nothing.
        /// </summary>
        internal override Bounds LocalBox { get { return sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero); } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        static readonly HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider c = (Collider)o;
                if (c.Active && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
            }
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }

        // Every hit, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
            }
            // Unity leaves the order of RaycastAll results undefined. This stub sorts them by
            // distance, which is what lets Physics.Raycast take element 0 as the nearest hit.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            return Colliders(layerMask).FindAll(c => c.OverlapsSphere(position, radius)).ToArray();
        }

        // After each physics step: OnTriggerEnter(Collider) to both objects when a trigger starts to overlap
        // another collider and one of the two has a Rigidbody.
        internal static void StepTriggers()
        {
            // Only OnTriggerEnter is produced. Unity also sends OnTriggerStay and OnTriggerExit
            // for triggers, and OnCollision messages for pairs without a trigger; this stub sends
            // neither.
            List<Collider> all = Colliders(AllLayers);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (!a.Overlaps(b)) continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                    now.Add(pair);
                    if (s_Touching.Contains(pair)) continue;
                    SendTrigger(a.gameObject, b);
                    if (Object.Alive(a) && Object.Alive(b)) SendTrigger(b.gameObject, a);
                }
            }
            s_Touching.Clear();
            s_Touching.UnionWith(now);
        }

        static void SendTrigger(GameObject go, Collider other)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                // Disabled or inactive behaviours are skipped here, whereas Unity sends trigger
                // messages to disabled MonoBehaviours as well.
                if (!(c is MonoBehaviour mb) || !mb.isActiveAndEnabled) continue;
                System.Reflection.MethodInfo m = LifecycleHooks.Find(mb.GetType(), "OnTriggerEnter", 1);
                if (m != null) mb.Send(m, other);
            }
        }

        internal static void Reset() { s_Touching.Clear(); }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        // The collider's outline in its local plane, before offset.
        internal virtual Vector2[] Outline { get { return new Vector2[0]; } }

        // Where a world-space 2D ray (in the XY plane) enters the outline; 0 when it starts inside.
        internal bool Raycast(Vector2 origin, Vector2 direction, float distance, out float enter)
        {
            Vector2[] pts = Outline;
            enter = 0f;
            if (pts.Length < 3) return false;
            Vector2[] w = new Vector2[pts.Length];
            for (int i = 0; i < pts.Length; i++) w[i] = transform.TransformPoint(pts[i] + offset);
            if (Inside(w, origin)) return true;
            float best = float.MaxValue;
            Vector2 d = direction.normalized * distance;
            for (int i = 0; i < w.Length; i++)
            {
                Vector2 p = w[i], e = w[(i + 1) % w.Length] - p;
                float den = d.x * e.y - d.y * e.x;
                if (Math.Abs(den) < 1E-9f) continue;
                Vector2 op = p - origin;
                float t = (op.x * e.y - op.y * e.x) / den, u = (op.x * d.y - op.y * d.x) / den;
                if (t >= 0f && t <= 1f && u >= 0f && u <= 1f) best = Math.Min(best, t * distance);
            }
            enter = best;
            return best != float.MaxValue;
        }

        static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
        internal override Vector2[] Outline { get { return points; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2[] Outline
        {
            get { Vector2 h = size / 2f; return new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // The nearest 2D collider the ray meets in the XY plane; a ray along z meets what lies under its origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = new RaycastHit2D();
            // An infinite distance is cut to 1E6 units, so colliders farther away are missed,
            // unlike Unity's unbounded ray.
            float bestDist = float.MaxValue, len = float.IsInfinity(distance) ? 1E6f : distance;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                Collider2D c = (Collider2D)o;
                float enter;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(origin, direction, len, out enter) || enter >= bestDist) continue;
                bestDist = enter;
                best = new RaycastHit2D { collider = c, distance = enter, point = origin + direction.normalized * enter };
            }
            return best;
        }
    }
}
