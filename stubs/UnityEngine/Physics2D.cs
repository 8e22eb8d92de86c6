// Stand-in for the Unity engine's 2D physics (Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D,
// Collision2D, RaycastHit2D, Physics2D) and the 3D Physics gravity: bodies integrate gravity, forces,
// impulses and drag in the fixed step and move their transforms, with no collision response; queries test
// the live colliders' axis-aligned boxes and circles; contacts are raised by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Rigidbody2D and Collider2D instances add themselves to static lists when constructed. Each
    /// fixed step drops destroyed bodies, integrates every simulated body on a live object, then
    /// raises Stay for each recorded contact whose colliders are both still live, or Exit
    /// otherwise. Contacts are unordered pairs kept separately for triggers and collisions, so
    /// entering a pair that is already recorded raises Enter again without adding a second record.
    /// Casts normalise the direction, skip colliders that are not live, are masked out by layer, or
    /// are triggers while queriesHitTriggers is off, and sort the hits by distance. The reset hook
    /// empties the lists and restores gravity and the query settings.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> s_All = new List<Rigidbody2D>();

        [NonSerialized] Vector2 m_Velocity, m_Force;
        [NonSerialized] float m_AngularVelocity, m_Torque, m_Rotation;
        [NonSerialized] Quaternion m_Written;
        float m_Inertia;

        public Rigidbody2D() { s_All.Add(this); }

        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool simulated { get; set; } = true;
        public bool freezeRotation { get; set; }

        /// <summary>Rotational inertia; until set it is the mass (a radius of gyration of 1 unit).</summary>
        public float inertia { get { return m_Inertia > 0f ? m_Inertia : mass; } set { m_Inertia = value; } }

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        /// <summary>Degrees per second, counter-clockwise.</summary>
        public float angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>The z rotation in degrees, not wrapped while the body turns it.</summary>
        public float rotation
        {
            get
            {
                if (transform.rotation != m_Written) m_Rotation = transform.eulerAngles.z;
                m_Written = transform.rotation;
                return m_Rotation;
            }
            set
            {
                m_Rotation = value;
                transform.rotation = m_Written = Quaternion.Euler(0f, 0f, value);
            }
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Force) m_Force += force;
            else if (!isKinematic) m_Velocity += force / mass;
        }

        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Force) m_Torque += torque;
            else if (!isKinematic) m_AngularVelocity += torque / inertia * Mathf.Rad2Deg;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            Vector2 r = position - this.position;
            AddForce(force, mode);
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                m_Velocity += (Physics2D.gravity * gravityScale + m_Force / mass) * dt;
                m_AngularVelocity += m_Torque / inertia * Mathf.Rad2Deg * dt;
                m_Velocity *= 1f / (1f + drag * dt);
                m_AngularVelocity *= 1f / (1f + angularDrag * dt);
            }
            if (freezeRotation) m_AngularVelocity = 0f;
            m_Force = Vector2.zero;
            m_Torque = 0f;
            if (m_Velocity != Vector2.zero) position += m_Velocity * dt;
            if (m_AngularVelocity != 0f) rotation += m_AngularVelocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> s_All = new List<Collider2D>();

        public Collider2D() { s_All.Add(this); }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        internal bool Live { get { return !m_Destroyed && enabled && gameObject.m_Live; } }

        /// <summary>World centre and half size of the shape's box (scale applied, rotation ignored).</summary>
        internal virtual void Shape(out Vector2 center, out Vector2 half, out float radius)
        {
            Vector3 s = transform.lossyScale;
            center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            half = Vector2.zero;
            radius = -1f;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override void Shape(out Vector2 center, out Vector2 half, out float radius)
        {
            base.Shape(out center, out half, out radius);
            Vector3 s = transform.lossyScale;
            half = new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) * 0.5f;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override void Shape(out Vector2 center, out Vector2 half, out float r)
        {
            base.Shape(out center, out half, out r);
            Vector3 s = transform.lossyScale;
            r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            half = new Vector2(r, r);
        }
    }

    /// <summary>A collision as one side sees it: collider is the other side.</summary>
    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;

        sealed class Contact { public Collider2D a, b; public bool trigger; }

        static readonly List<Contact> s_Contacts = new List<Contact>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.FixedStepHooks += Step;
            Engine.ResetHooks += () =>
            {
                Rigidbody2D.s_All.Clear();
                Collider2D.s_All.Clear();
                s_Contacts.Clear();
                gravity = new Vector2(0f, -9.81f);
                queriesHitTriggers = queriesStartInColliders = true;
                Physics.gravity = new Vector3(0f, -9.81f, 0f);
            };
        }

        static void Step()
        {
            Rigidbody2D.s_All.RemoveAll(b => b.m_Destroyed);
            foreach (Rigidbody2D rb in Rigidbody2D.s_All.ToArray())
                if (!rb.m_Destroyed && rb.simulated && rb.gameObject.m_Live) rb.Integrate(Time.deltaTime);
            foreach (Contact c in s_Contacts.ToArray())
            {
                if (!s_Contacts.Contains(c)) continue;
                if (c.a.Live && c.b.Live) Raise(c.a, c.b, c.trigger, "Stay");
                else Leave(c.a, c.b, c.trigger);
            }
        }

        // ---- host calls: contacts ----

        /// <summary>Raises OnTriggerEnter2D on both sides; the pair then gets OnTriggerStay2D every fixed step
        /// until TriggerExit or until either collider stops being live (which raises the exit).</summary>
        public static void TriggerEnter(Collider2D a, Collider2D b) { Enter(a, b, true); }
        public static void TriggerExit(Collider2D a, Collider2D b) { Leave(a, b, true); }

        /// <summary>Raises OnCollisionEnter2D on both sides, each with the collision seen from that side;
        /// OnCollisionStay2D follows every fixed step until CollisionExit or either collider stops being live.</summary>
        public static void CollisionEnter(Collider2D a, Collider2D b) { Enter(a, b, false); }
        public static void CollisionExit(Collider2D a, Collider2D b) { Leave(a, b, false); }

        static Contact Find(Collider2D a, Collider2D b, bool trigger)
        {
            return s_Contacts.FirstOrDefault(c => c.trigger == trigger && (ReferenceEquals(c.a, a) && ReferenceEquals(c.b, b) || ReferenceEquals(c.a, b) && ReferenceEquals(c.b, a)));
        }

        static void Enter(Collider2D a, Collider2D b, bool trigger)
        {
            if (Find(a, b, trigger) == null) s_Contacts.Add(new Contact { a = a, b = b, trigger = trigger });
            Raise(a, b, trigger, "Enter");
        }

        static void Leave(Collider2D a, Collider2D b, bool trigger)
        {
            s_Contacts.Remove(Find(a, b, trigger));
            Raise(a, b, trigger, "Exit");
        }

        static void Raise(Collider2D a, Collider2D b, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Send(a, b, message, trigger ? (object)b : new Collision2D(b));
            Send(b, a, message, trigger ? (object)a : new Collision2D(a));
        }

        static void Send(Collider2D self, Collider2D other, string message, object value)
        {
            Engine.Message(self.gameObject, message, value);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.Message(rb.gameObject, message, value);
        }

        // ---- queries ----

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, Vector2.zero, direction, distance, layerMask).FirstOrDefault();
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = Cast(origin, Vector2.zero, direction, distance, layerMask);
            int n = Math.Min(hits.Length, results.Length);
            Array.Copy(hits, results, n);
            return n;
        }

        /// <summary>Sweeps an axis-aligned box (the angle is ignored) and returns every hit, nearest first.</summary>
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, new Vector2(Mathf.Abs(size.x), Mathf.Abs(size.y)) * 0.5f, direction, distance, layerMask);
        }

        static RaycastHit2D[] Cast(Vector2 origin, Vector2 grow, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            Collider2D.s_All.RemoveAll(c => c.m_Destroyed);
            foreach (Collider2D col in Collider2D.s_All)
            {
                if (!col.Live || ((1 << col.gameObject.layer) & layerMask) == 0 || (col.isTrigger && !queriesHitTriggers)) continue;
                col.Shape(out Vector2 c, out Vector2 h, out float r);
                bool hit = r >= 0f && grow == Vector2.zero
                    ? RayCircle(origin, d, c, r, out float t, out Vector2 n)
                    : RayBox(origin, d, c - h - grow, c + h + grow, out t, out n);
                if (!hit || t > distance || (t == 0f && !queriesStartInColliders)) continue;
                Vector2 p = origin + d * t;
                if (grow != Vector2.zero) p = new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
                hits.Add(new RaycastHit2D
                {
                    point = p, normal = n, distance = t, collider = col,
                    fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : t / distance
                });
            }
            return hits.OrderBy(x => x.distance).ToArray();
        }

        // A ray starting inside a shape hits it at distance 0 with the normal against the direction.
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t, out Vector2 n)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            t = 0f;
            n = -d;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Mathf.Abs(da) < 1e-8f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin)
                {
                    tmin = t1;
                    n = axis == 0 ? new Vector2(-Mathf.Sign(da), 0f) : new Vector2(0f, -Mathf.Sign(da));
                }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t, out Vector2 n)
        {
            Vector2 m = o - c;
            float b = Vector2.Dot(m, d), cc = Vector2.Dot(m, m) - r * r;
            t = 0f;
            n = -d;
            if (cc <= 0f) return true;
            float disc = b * b - cc;
            if (b > 0f || disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            n = (o + d * t - c).normalized;
            return true;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
    }
}
