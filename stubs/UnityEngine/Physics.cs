// Stand-in for Unity's physics: Physics (gravity, Raycast), Rigidbody, Collider, BoxCollider,
// RaycastHit, ForceMode. Bodies fall and move; boxes are axis-aligned; triggers send OnTriggerEnter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1 }

    public class Physics
    {
        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        // The nearest hit among active, enabled, non-trigger colliders of the scene, not on layer 2.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                // Trigger colliders are always skipped here, while Unity's Raycast hits triggers
                // by default because Physics.queriesHitTriggers starts out true.
                if (c.isTrigger || c.gameObject.layer == 2) continue;
                c.WorldBox(out Vector3 min, out Vector3 max);
                if (Slab(origin, dir, min, max, out float d) && d <= maxDistance && (!hit || d < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit(c, origin + dir * d, d);
                }
            }
            return hit;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            t = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float a = (mins[i] - os[i]) / ds[i], b = (maxs[i] - os[i]) / ds[i];
                if (a > b) { float s = a; a = b; b = s; }
                near = Math.Max(near, a);
                far = Math.Min(far, b);
                if (near > far) return false;
            }
            t = near;
            return near >= 0; // a ray starting inside a box does not hit it
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in EngineLoop.objects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components) if (c is Collider col && col.enabled) list.Add(col);
            }
            return list;
        }

        // One fixed step: gravity and motion of non-kinematic bodies, then trigger enters.
        internal static void Step(float dt)
        {
            List<Collider> all = Colliders();
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic) continue;
                body.velocity += gravity * dt;
                // Bodies here only fall and move by their velocity, passing through solid
                // colliders, while Unity's physics stops them on contact.
                go.transform.position += body.velocity * dt;
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach (Collider a in all)
            {
                Rigidbody ra = a.attachedRigidbody;
                if (ra == null) continue;
                a.WorldBox(out Vector3 amin, out Vector3 amax);
                foreach (Collider b in all)
                {
                    if (b == a || !(a.isTrigger || b.isTrigger)) continue;
                    Rigidbody rb = b.attachedRigidbody;
                    if (rb == ra || (rb != null && b.m_Id < a.m_Id)) continue;
                    b.WorldBox(out Vector3 bmin, out Vector3 bmax);
                    if (amin.x > bmax.x || bmin.x > amax.x || amin.y > bmax.y || bmin.y > amax.y || amin.z > bmax.z || bmin.z > amax.z) continue;
                    now.Add((a, b));
                    if (!s_Touching.Contains((a, b))) entered.Add((a, b));
                }
            }
            s_Touching = now;
            // Only enters are reported here, while Unity also sends OnTriggerStay and
            // OnTriggerExit, which this stub never sends.
            foreach (var pair in entered)
            {
                SendTrigger(pair.Item1, pair.Item2);
                SendTrigger(pair.Item2, pair.Item1);
            }
        }

        // To the collider's object and its rigidbody's object; disabled behaviours get it too, as in Unity.
        static void SendTrigger(Collider self, Collider other)
        {
            GameObject go = self.gameObject;
            Rigidbody body = self.attachedRigidbody;
            foreach (GameObject target in new[] { go, body != null && body.gameObject != go ? body.gameObject : null })
            {
                if (target == null || !target.activeInHierarchy) continue;
                foreach (Component c in target.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) EngineLoop.Send(mb, "OnTriggerEnter", other);
            }
        }

        internal static void Reset()
        {
            gravity = new Vector3(0, -9.81f, 0);
            s_Touching.Clear();
        }
    }

    public class Rigidbody : Component
    {
        Vector3 m_Velocity;
        bool m_IsKinematic;

        // A kinematic body has no velocity of its own: setting one is ignored, and becoming
        // kinematic stops it.
        public Vector3 velocity { get { return m_IsKinematic ? Vector3.zero : m_Velocity; } set { if (!m_IsKinematic) m_Velocity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; if (value) m_Velocity = Vector3.zero; } }
        public float mass { get; set; } = 1f;

        // Only a non-kinematic body is pushed.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal virtual void WorldBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // An axis-aligned box around the transformed center, its size scaled by the lossy scale.
        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            // The box keeps the world axes whatever the rotation, which only moves the center,
            // while a Unity BoxCollider turns with its transform.
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2f;
            min = c - half;
            max = c + half;
        }
    }

    public struct RaycastHit
    {
        Collider m_Collider;
        Vector3 m_Point;
        float m_Distance;

        internal RaycastHit(Collider collider, Vector3 point, float distance) { m_Collider = collider; m_Point = point; m_Distance = distance; }

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }
    }
}
