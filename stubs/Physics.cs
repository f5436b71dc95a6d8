// A plain stand-in for the game engine's physics: rigid bodies, sphere and box colliders, ray and
// sphere queries, trigger messages and contacts that keep bodies out of each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Rigidbody : Component {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        Vector3 force, torque;
        Vector3? movedTo;
        Quaternion? turnedTo;

        public Vector3 position => transform.position;
        // Bodies here turn about their pivot.
        public Vector3 worldCenterOfMass => position;
        public Quaternion rotation {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode) {
            // Any mode other than Impulse is added as a continuous force here, unlike Unity, where
            // Acceleration and VelocityChange ignore the mass and VelocityChange takes effect at
            // once.
            if (mode == ForceMode.Impulse) velocity += f / mass;
            else force += f;
        }
        public void AddForceAtPosition(Vector3 f, Vector3 at) { AddForceAtPosition(f, at, ForceMode.Force); }
        public void AddForceAtPosition(Vector3 f, Vector3 at, ForceMode mode) {
            AddForce(f, mode);
            Vector3 t = Vector3.Cross(at - position, f);
            if (mode == ForceMode.Impulse) angularVelocity += t / Inertia();
            else torque += t;
        }
        public void AddTorque(Vector3 t) { torque += t; }
        public void MovePosition(Vector3 p) { movedTo = p; }
        public void MoveRotation(Quaternion q) { turnedTo = q; }
        // No body here sleeps.
        public void WakeUp() { }
        public bool IsSleeping() => false;

        // Moved by MovePosition or MoveRotation in this step: it goes where it is told and is not
        // pushed by contacts.
        internal bool Driven => movedTo != null || turnedTo != null;

        // A solid sphere of the body's size.
        float Inertia() {
            float r = 0.5f;
            foreach (Collider c in GetComponentsInChildren<Collider>())
                if (c.attachedRigidbody == this && !c.isTrigger)
                    r = Math.Max(r, c is SphereCollider s ? s.WorldRadius : c.Bounds().extent.magnitude);
            return 0.4f * mass * r * r;
        }

        internal void Integrate(float dt) {
            if (Driven) {
                Vector3 p = movedTo ?? position;
                velocity = (p - position) / dt;
                transform.position = p;
                if (turnedTo != null) {
                    Quaternion q = turnedTo.Value * Quaternion.Inverse(transform.rotation);
                    angularVelocity = new Vector3(q.x, q.y, q.z) * (2 / dt) * Math.Sign(q.w == 0 ? 1 : q.w);
                    transform.rotation = turnedTo.Value;
                }
                force = torque = Vector3.zero;
                return;
            }
            velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            velocity *= 1f / (1f + drag * dt);
            if (torque.sqrMagnitude > 0) angularVelocity += torque / Inertia() * dt;
            angularVelocity *= 1f / (1f + angularDrag * dt);
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            force = torque = Vector3.zero;
        }

        internal void EndStep() {
            movedTo = null;
            turnedTo = null;
        }
    }

    internal struct Bounds3 {
        public Vector3 center, extent;
    }

    public class Collider : Component {
        static long count;
        internal readonly long id = count++;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal virtual Bounds3 Bounds() => new Bounds3 { center = WorldCenter };
        // The distance along the ray to where it enters, or null; a ray that starts inside misses.
        internal virtual float? Cast(Vector3 origin, Vector3 dir, out Vector3 normal) {
            normal = default;
            return null;
        }
        internal virtual Vector3 Closest(Vector3 p) => WorldCenter;
    }

    public class SphereCollider : Collider {
        public float radius = 0.5f;
        internal float WorldRadius {
            get {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        internal override Bounds3 Bounds() {
            float r = WorldRadius;
            return new Bounds3 { center = WorldCenter, extent = new Vector3(r, r, r) };
        }

        internal override float? Cast(Vector3 origin, Vector3 dir, out Vector3 normal) {
            normal = default;
            Vector3 m = origin - WorldCenter;
            float r = WorldRadius, c = m.sqrMagnitude - r * r;
            if (c <= 0) return null;
            float b = Vector3.Dot(m, dir), disc = b * b - c;
            if (b > 0 || disc < 0) return null;
            float t = -b - Mathf.Sqrt(disc);
            normal = (m + dir * t).normalized;
            return t;
        }

        internal override Vector3 Closest(Vector3 p) {
            Vector3 d = p - WorldCenter;
            return d.magnitude <= WorldRadius ? p : WorldCenter + d.normalized * WorldRadius;
        }
    }

    public class BoxCollider : Collider {
        public Vector3 size = Vector3.one;
        internal Vector3 Half {
            get {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) / 2;
            }
        }
        internal Vector3[] Axes {
            get {
                Quaternion q = transform.rotation;
                return new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
            }
        }

        internal override Bounds3 Bounds() {
            Vector3 h = Half, e = Vector3.zero;
            Vector3[] a = Axes;
            for (int i = 0; i < 3; i++) {
                float hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                e += new Vector3(Math.Abs(a[i].x), Math.Abs(a[i].y), Math.Abs(a[i].z)) * hi;
            }
            return new Bounds3 { center = WorldCenter, extent = e };
        }

        internal override float? Cast(Vector3 origin, Vector3 dir, out Vector3 normal) {
            normal = default;
            Vector3 h = Half, d = origin - WorldCenter;
            Vector3[] a = Axes;
            float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++) {
                float hi = i == 0 ? h.x : i == 1 ? h.y : h.z, o = Vector3.Dot(d, a[i]), v = Vector3.Dot(dir, a[i]);
                if (Math.Abs(o) > hi) inside = false;
                if (Math.Abs(v) < 1e-9f) {
                    if (Math.Abs(o) > hi) return null;
                    continue;
                }
                float t1 = (-hi - o) / v, t2 = (hi - o) / v;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tin) {
                    tin = t1;
                    normal = a[i] * (v > 0 ? -1 : 1);
                }
                tout = Math.Min(tout, t2);
            }
            if (inside || tin > tout || tin < 0) return null;
            return tin;
        }

        internal override Vector3 Closest(Vector3 p) {
            Vector3 h = Half, d = p - WorldCenter, r = WorldCenter;
            Vector3[] a = Axes;
            for (int i = 0; i < 3; i++) {
                float hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                r += a[i] * Mathf.Clamp(Vector3.Dot(d, a[i]), -hi, hi);
            }
            return r;
        }
    }

    public struct RaycastHit {
        public Collider collider;
        public float distance;
        public Vector3 normal;
        public Vector3 point;
    }

    public static class Physics {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching = new HashSet<(Collider, Collider)>(); }

        static List<Collider> Live() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();

        // Every hit along the ray, by the heading of direction; distances are in world units.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            foreach (Collider c in Live()) {
                if ((1 << c.gameObject.layer & layerMask) == 0) continue;
                float? t = c.Cast(origin, dir, out Vector3 n);
                if (t != null && t <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value, normal = n, point = origin + dir * t.Value });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction) =>
            Live().Where(c => (1 << c.gameObject.layer & layerMask) != 0
                && !(c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                && (c.Closest(position) - position).magnitude <= radius).ToArray();

        // How far b must move along normal to leave a, or null where they don't overlap.
        static float? Overlap(Collider a, Collider b, out Vector3 normal) {
            normal = default;
            if (b is SphereCollider sb) {
                Vector3 p = sb.WorldCenter, q = a.Closest(p);
                float r = sb.WorldRadius, d = (p - q).magnitude;
                if (d > 1e-5f) {
                    if (d >= r) return null;
                    normal = (p - q) / d;
                    return r - d;
                }
                if (a is SphereCollider sa) {
                    normal = (p - sa.WorldCenter).normalized;
                    if (normal.sqrMagnitude == 0) normal = Vector3.up;
                    return sa.WorldRadius + r - (p - sa.WorldCenter).magnitude;
                }
                return Separate((BoxCollider)a, p, new[] { Vector3.zero }, r, out normal);
            }
            if (a is SphereCollider) {
                float? t = Overlap(b, a, out normal);
                normal = -normal;
                return t;
            }
            return Separate((BoxCollider)a, b.WorldCenter, Corners((BoxCollider)b), 0, out normal);
        }

        static Vector3[] Corners(BoxCollider b) {
            Vector3 h = b.Half;
            Vector3[] a = b.Axes;
            var list = new List<Vector3>();
            for (int i = -1; i <= 1; i += 2) for (int j = -1; j <= 1; j += 2) for (int k = -1; k <= 1; k += 2)
                list.Add(a[0] * h.x * i + a[1] * h.y * j + a[2] * h.z * k);
            return list.ToArray();
        }

        // Separating axes between box a and a convex shape given by its centre, corner offsets and
        // a margin: a's axes, and the shape's own axes where it is a box.
        static float? Separate(BoxCollider a, Vector3 center, Vector3[] corners, float margin, out Vector3 normal) {
            normal = default;
            var axes = new List<Vector3>(a.Axes);
            if (corners.Length == 8) {
                axes.Add((corners[4] - corners[0]).normalized);
                axes.Add((corners[2] - corners[0]).normalized);
                axes.Add((corners[1] - corners[0]).normalized);
                foreach (Vector3 x in a.Axes) for (int i = 3; i < 6; i++) axes.Add(Vector3.Cross(x, axes[i]).normalized);
            }
            Vector3[] aCorners = Corners(a);
            float best = float.PositiveInfinity;
            Vector3 d = center - a.WorldCenter;
            foreach (Vector3 axis in axes) {
                if (axis.sqrMagnitude < 0.5f) continue;
                float ra = aCorners.Max(c => Math.Abs(Vector3.Dot(c, axis)));
                float rb = corners.Max(c => Math.Abs(Vector3.Dot(c, axis))) + margin;
                float s = Vector3.Dot(d, axis), depth = ra + rb - Math.Abs(s);
                if (depth <= 0) return null;
                if (depth < best) {
                    best = depth;
                    normal = s >= 0 ? axis : -axis;
                }
            }
            return best;
        }

        static bool Near(Collider a, Collider b) {
            Bounds3 p = a.Bounds(), q = b.Bounds();
            Vector3 d = p.center - q.center, e = p.extent + q.extent;
            return Math.Abs(d.x) <= e.x && Math.Abs(d.y) <= e.y && Math.Abs(d.z) <= e.z;
        }

        // One step: bodies move, solid overlaps are pushed apart, then the trigger messages.
        internal static void Step() {
            float dt = Engine.FixedStep;
            var bodies = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList();
            foreach (Rigidbody rb in bodies) rb.Integrate(dt);
            List<Collider> all = Live();
            var owner = all.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all.Where(c => owner[c] != null))
                foreach (Collider b in all) {
                    // Each pair once: a moving collider against the static ones and the later moving ones.
                    if (owner[a] == owner[b] || (owner[b] != null && b.id < a.id) || !Near(a, b)) continue;
                    float? depth = Overlap(b, a, out Vector3 n);
                    if (depth == null) continue;
                    // Solid overlaps only push the bodies apart. No OnCollisionEnter,
                    // OnCollisionStay or OnCollisionExit message is sent, unlike Unity.
                    if (a.isTrigger || b.isTrigger) now.Add((a, b));
                    else Push(owner[a], owner[b], n, depth.Value);
                }
            foreach (Rigidbody rb in bodies) rb.EndStep();
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) Tell("OnTriggerExit", p);
            foreach (var p in now) {
                if (!touching.Contains(p)) Tell("OnTriggerEnter", p);
                if (p.Item1.Alive && p.Item2.Alive && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy)
                    Tell("OnTriggerStay", p);
            }
            touching = now;
        }

        static void Tell(string message, (Collider a, Collider b) p) {
            Engine.Send(p.a.gameObject, message, p.b);
            Engine.Send(p.b.gameObject, message, p.a);
        }

        // a is pushed along n (out of b), b the other way, each by its share; the speed into the
        // contact is lost.
        static void Push(Rigidbody a, Rigidbody b, Vector3 n, float depth) {
            // Contacts here have no friction or bounce, unlike Unity, whose default physics
            // material has friction.
            bool aFree = a != null && !a.Driven, bFree = b != null && !b.Driven;
            if (!aFree && !bFree) return;
            float share = !bFree ? 1f : !aFree ? 0f : b.mass / (a.mass + b.mass);
            Vector3 va = a?.velocity ?? Vector3.zero, vb = b?.velocity ?? Vector3.zero;
            float closing = Vector3.Dot(va - vb, n);
            if (aFree) {
                a.transform.position += n * depth * share;
                if (closing < 0) a.velocity -= n * closing * share;
            }
            if (bFree) {
                b.transform.position -= n * depth * (1 - share);
                if (closing < 0) b.velocity += n * closing * (1 - share);
            }
        }
    }
}
