// Stand-in for the Unity engine: plain physics. Colliders have axis-aligned bounds; each fixed step
// sends OnTriggerEnter/OnTriggerExit for overlapping pairs; sphere casts and overlap queries test bounds.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112, FreezeAll = 126 }

    public class Collider : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 size = Vector3.Scale(LocalSize, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(LocalCenter), size);
            }
        }

        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f); } }
        internal override Vector3 LocalCenter { get { return center; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }
        /// <summary>
        /// The stub gives every body within the radius the full explosionForce divided by mass as
        /// an instant velocity change, with no falloff, and a zero radius reaches only a body
        /// exactly at the centre. Unity applies it as a force by default, weakens it linearly with
        /// distance, and applies the full force at any distance when the radius is zero.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 d = transform.position - explosionPosition;
            if (!isKinematic && d.magnitude <= explosionRadius) velocity += d.normalized * explosionForce / mass;
        }
    }

    public class CharacterJoint : Component
    {
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineLoop.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        static bool InMask(Collider c, int mask) { return (mask & (1 << c.gameObject.layer)) != 0; }

        static bool Hits(Collider c, QueryTriggerInteraction q) { return !(c.isTrigger && q == QueryTriggerInteraction.Ignore); }

        /// <summary>
        /// Each step of the stub sends only OnTriggerEnter and OnTriggerExit, found by comparing
        /// this step's overlapping pairs with the last step's. Unity also sends OnTriggerStay on
        /// every step that a pair keeps overlapping.
        /// </summary>
        internal static void Simulate()
        {
            List<Collider> live = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (a.transform.root == b.transform.root) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                Send(pair.Item1, pair.Item2, "OnTriggerEnter");
                Send(pair.Item2, pair.Item1, "OnTriggerEnter");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
                if (Alive(pair.Item1) && Alive(pair.Item2))
                {
                    Send(pair.Item1, pair.Item2, "OnTriggerExit");
                    Send(pair.Item2, pair.Item1, "OnTriggerExit");
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static void Send(Collider self, Collider other, string message)
        {
            if (!Alive(self) || !Alive(other)) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour) EngineLoop.Call(c, message, other);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Live().Where(c => InMask(c, layerMask) && Hits(c, q) && c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, radius, out hit, maxDistance, layerMask, q);
        }

        static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Live())
            {
                if (!InMask(c, layerMask) || !Hits(c, q)) continue;
                Bounds b = c.bounds;
                b.Expand(radius * 2f);
                if (!b.Contains(ray.origin) && b.IntersectRay(ray, out float d) && d >= 0f && d <= best)
                {
                    best = d;
                    found = true;
                    // The stub always reports the hit normal as the reverse of the ray direction.
                    // Unity reports the collider's surface normal at the hit point.
                    hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c, normal = -ray.direction };
                }
            }
            return found;
        }
    }
}
