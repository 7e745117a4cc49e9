// Stand-in for Unity's physics: rigidbodies moved by their velocity, box contacts swept over a step
// (trigger and collision enter/exit), and ray and sphere casts against boxes. No collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            bool perMass = mode == ForceMode.Force || mode == ForceMode.Impulse;
            bool perStep = mode == ForceMode.Force || mode == ForceMode.Acceleration;
            velocity += force / (perMass ? mass : 1) * (perStep ? Time.fixedDeltaTime : 1);
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        [NonSerialized] internal Bounds? last;

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, transform.position); }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                Rigidbody rb = null;
                for (Transform t = transform; rb == null && t != null; t = t.parent) rb = t.gameObject.GetComponent<Rigidbody>();
                return rb;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The axis-aligned box around the collider after its object's rotation and scale.
        internal override Bounds WorldBounds()
        {
            // Rotated boxes are tested as this larger axis-aligned box, so they touch more than
            // Unity's oriented box colliders would.
            Bounds b = new Bounds(new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), new Vector3(float.MinValue, float.MinValue, float.MinValue));
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size / 2, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                b = b.Encapsulate(transform.TransformPoint(corner));
            }
            return b;
        }
    }

    internal struct Bounds
    {
        public Vector3 min, max;

        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }

        public Bounds Encapsulate(Vector3 p) { return Encapsulate(new Bounds(p, p)); }

        public Bounds Encapsulate(Bounds o)
        {
            return new Bounds(new Vector3(Math.Min(min.x, o.min.x), Math.Min(min.y, o.min.y), Math.Min(min.z, o.min.z)),
                new Vector3(Math.Max(max.x, o.max.x), Math.Max(max.y, o.max.y), Math.Max(max.z, o.max.z)));
        }

        public bool Intersects(Bounds o)
        {
            return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
        }

        public Bounds Grow(float r) { return new Bounds(min - Vector3.one * r, max + Vector3.one * r); }

        public bool Contains(Vector3 p) { return Intersects(new Bounds(p, p)); }

        // Distance along the ray to the box, or -1 when it misses.
        public float Ray(Vector3 o, Vector3 d)
        {
            float near = 0, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-6f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return -1;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders(IEnumerable<GameObject> active)
        {
            return active.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        internal static void Step()
        {
            List<GameObject> active = Engine.ActiveObjects.ToList();
            // Mass, constraints and gravity play no part in the move; Unity applies gravity when
            // useGravity is set and honours freeze constraints.
            foreach (Rigidbody rb in active.SelectMany(g => g.components.OfType<Rigidbody>()))
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            List<Collider> all = Colliders(active);
            Dictionary<Collider, Bounds> swept = new Dictionary<Collider, Bounds>();
            foreach (Collider c in all)
            {
                Bounds now = c.WorldBounds();
                swept[c] = c.last.HasValue ? now.Encapsulate(c.last.Value) : now;
                c.last = now;
            }
            HashSet<(Collider, Collider)> found = new HashSet<(Collider, Collider)>();
            bool[] moving = all.Select(c => c.attachedRigidbody != null).ToArray();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((moving[i] || moving[j]) && swept[all[i]].Intersects(swept[all[j]]))
                        found.Add((all[i], all[j]));
            // Only Enter and Exit messages are sent; Unity also sends OnTriggerStay and
            // OnCollisionStay on each step while two colliders keep touching.
            foreach ((Collider a, Collider b) in found.Where(p => !touching.Contains(p)).ToList())
                Contact(a, b, "Enter");
            foreach ((Collider a, Collider b) in touching.Where(p => !found.Contains(p) && swept.ContainsKey(p.Item1) && swept.ContainsKey(p.Item2)).ToList())
                Contact(a, b, "Exit");
            touching = found;
        }

        static void Contact(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            foreach ((Collider self, Collider other) in new[] { (a, b), (b, a) })
                foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (!m.destroyed)
                    {
                        if (trigger) m.Message("OnTrigger" + phase, other);
                        else m.Message("OnCollision" + phase, new Collision { collider = other });
                    }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.MaxValue)
        {
            return Cast(origin, 0, direction, out hit, maxDistance);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            return Cast(origin, radius, direction, out hit, maxDistance);
        }

        // The nearest solid (non-trigger) collider along the ray, skipping any the ray starts inside.
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            // Triggers are always skipped, while Unity's casts hit triggers by default when
            // queriesHitTriggers is on.
            foreach (Collider c in Colliders(Engine.ActiveObjects).Where(c => !c.isTrigger))
            {
                // Growing the box by the radius on every axis makes its corners count as hits that
                // a real sphere would miss.
                Bounds box = c.WorldBounds().Grow(radius);
                if (box.Contains(origin)) continue;
                float t = box.Ray(origin, d);
                if (t >= 0 && t <= maxDistance && t < hit.distance) hit = new RaycastHit { collider = c, distance = t, point = origin + d * t };
            }
            return hit.collider != null;
        }
    }
}
