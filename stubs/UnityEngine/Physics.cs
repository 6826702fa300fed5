// Stand-in for Unity's physics: box colliders (axis-aligned through the object's scale), rays, spheres,
// and rigid bodies that gain force and gravity, lose drag, and stop at the face of any other collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { FreezePosition = 14, FreezeAll = 126 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal virtual void Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            // The box stays axis-aligned and follows only scale, so a rotated object's collider
            // does not turn; a Unity box collider turns with its transform.
            Vector3 scale = transform.lossyScale;
            Vector3 mid = transform.position + Vector3.Scale(center, scale);
            Vector3 half = Vector3.Scale(size, scale) / 2;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = mid - half;
            max = mid + half;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        [NonSerialized] Vector3 force;

        public void AddForce(Vector3 f) => force += f;

        internal void Step(float dt)
        {
            Vector3 pushed = force;
            force = Vector3.zero;
            // Movement stops only when all three position axes are frozen together, whereas Unity
            // freezes each position axis on its own.
            if (isKinematic || (constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition) return;
            velocity += (pushed / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            velocity *= Math.Max(0f, 1f - drag * dt);
            Move(velocity * dt);
        }

        /// <summary>Axis by axis, stopping at the face of a collider it would enter.</summary>
        void Move(Vector3 delta)
        {
            BoxCollider own = GetComponent<BoxCollider>();
            if (own == null || !own.enabled)
            {
                transform.position += delta;
                return;
            }
            for (int axis = 0; axis < 3; axis++)
            {
                float d = delta[axis];
                if (d == 0) continue;
                own.Bounds(out Vector3 min, out Vector3 max);
                Vector3 nmin = min, nmax = max;
                nmin[axis] += d;
                nmax[axis] += d;
                foreach (Collider other in Physics.Colliders())
                {
                    if (other.isTrigger || other.transform.IsPartOf(transform)) continue;
                    other.Bounds(out Vector3 omin, out Vector3 omax);
                    if (Physics.Overlap(min, max, omin, omax) || !Physics.Overlap(nmin, nmax, omin, omax)) continue;
                    // On contact the body stops at the face and loses its speed on that axis, and
                    // no friction slows the other axes, while Unity's default material has
                    // friction.
                    d = d > 0 ? Math.Min(d, omin[axis] - max[axis]) : Math.Max(d, omax[axis] - min[axis]);
                    Vector3 v = velocity;
                    v[axis] = 0;
                    velocity = v;
                }
                Vector3 p = transform.position;
                p[axis] += d;
                transform.position = p;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static IEnumerable<Collider> Colliders()
        {
            foreach (Collider c in Engine.FindAll<Collider>())
                if (c.Live) yield return c;
        }

        internal static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
        {
            const float e = 1e-5f;
            return amin.x < bmax.x - e && amax.x > bmin.x + e && amin.y < bmax.y - e && amax.y > bmin.y + e
                && amin.z < bmax.z - e && amax.z > bmin.z + e;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.FindAll<Rigidbody>()) body.Step(dt);
        }

        static bool InMask(Collider c, int mask) => (mask & (1 << c.gameObject.layer)) != 0;

        /// <summary>The nearest active collider on a layer of the mask; one the ray starts inside is missed.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                double near = double.NegativeInfinity, far = double.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    double o = ray.origin[axis], d = ray.direction[axis];
                    if (Math.Abs(d) < 1e-12)
                    {
                        miss = o < min[axis] || o > max[axis];
                        continue;
                    }
                    double t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < -1e-4 || near > maxDistance || near >= best) continue;
                best = (float)Math.Max(0, near);
                // Only the collider is filled in; Unity's RaycastHit also gives point, normal and
                // distance, which stay at their defaults here.
                hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if (!InMask(c, layerMask)) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
