// Stand-in for Unity's physics, plain: colliders are boxes (a CharacterController a 1x2x1 box with
// the engine's 0.08 skin above and below, so that it stands at 1.08)
// bounded by their transform; triggers send OnTriggerEnter/Stay/Exit to both objects when one of
// the two is a trigger and one has a body (Rigidbody or CharacterController); SimpleMove is stopped
// by solid colliders; raycasts hit boxes; rigidbodies move by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Collider : Component {
        public bool isTrigger { get; set; }

        /// <summary>The world-space box around the collider.</summary>
        internal virtual (Vector3 min, Vector3 max) Bounds() {
            Vector3 half = Vector3.Scale(transform.lossyScale, new Vector3(0.5f, 0.5f, 0.5f));
            return (transform.position - half, transform.position + half);
        }

        /// <summary>
        /// ClosestPoint clamps to the axis-aligned box from Bounds. Unity uses the collider's own
        /// shape, so for a rotated box or a CharacterController the result can differ.
        /// </summary>
        public Vector3 ClosestPoint(Vector3 position) => ClosestPointOnBounds(position);

        public Vector3 ClosestPointOnBounds(Vector3 position) {
            var (min, max) = Bounds();
            return Vector3.Min(Vector3.Max(position, min), max);
        }

        internal bool HasBody => gameObject.GetComponent<Rigidbody>() != null || gameObject.GetComponent<CharacterController>() != null;
    }

    public class BoxCollider : Collider {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override (Vector3 min, Vector3 max) Bounds() {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++) {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 world = transform.TransformPoint(center + Vector3.Scale(size, corner));
                min = Vector3.Min(min, world);
                max = Vector3.Max(max, world);
            }
            return (min, max);
        }
    }

    public class CharacterController : Collider {
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// This box ignores the transform's scale, which Unity applies to the controller's capsule.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds() {
            var half = new Vector3(0.5f, 1.08f, 0.5f);
            return (transform.position - half, transform.position + half);
        }

        /// <summary>Moves at speed (units a second) along the ground, sliding along what it meets (it can always leave what it already overlaps), and stands on what is below.</summary>
        public bool SimpleMove(Vector3 speed) {
            Vector3 start = transform.position;
            Vector3 step = new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            if (!TryMove(step)) {
                TryMove(new Vector3(step.x, 0, 0));
                TryMove(new Vector3(0, 0, step.z));
            }
            foreach (Collider ground in Physics.Colliders().Where(g => !g.isTrigger && g != this && !Physics.Related(this, g))) {
                var (mine, theirs) = (Bounds(), Physics.BoundsOf(ground));
                if (Physics.Overlap(mine, theirs) && theirs.max.y <= transform.position.y) { transform.position += new Vector3(0, theirs.max.y - mine.min.y + 0.001f, 0); }
            }
            for (float fall = 9.81f * Time.deltaTime; fall > 0.01f && !TryMove(new Vector3(0, -fall, 0)); fall /= 2) { }
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            // This stub always returns true, whereas Unity's SimpleMove returns whether the
            // controller is grounded after the move.
            return true;
        }

        private bool TryMove(Vector3 step) {
            if (step == Vector3.zero) { return false; }
            var now = Bounds();
            var (min, max) = (now.min + step, now.max + step);
            foreach (Collider other in Physics.Colliders()) {
                if (other.isTrigger || other == this || Physics.Related(this, other)) { continue; }
                var theirs = Physics.BoundsOf(other);
                if (Physics.Overlap((min, max), theirs) && (step.y < 0 || !Physics.Overlap(now, theirs))) { return false; }
            }
            transform.position += step;
            return true;
        }
    }

    public class Rigidbody : Component {
        /// <summary>
        /// Here velocity is an internal field; Unity exposes it as a public property.
        /// </summary>
        internal Vector3 velocity;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        /// <summary>A push over one physics step of 0.02 s, on a mass of 1.</summary>
        public void AddForce(Vector3 force) => velocity += force * 0.02f;
    }

    public struct RaycastHit {
        public Transform transform { get; internal set; }
        internal float distance;
    }

    public static class Physics {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
            hitInfo = RaycastAll(origin, direction, float.PositiveInfinity).OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.transform != null;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) {
            Vector3 dir = Vector3.Normalize(direction);
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders()) {
                var (min, max) = BoundsOf(c);
                if (Entry(origin, dir, min, max) is float d && d <= maxDistance) {
                    Rigidbody body = c.gameObject.GetComponent<Rigidbody>();
                    hits.Add(new RaycastHit { transform = body != null ? body.transform : c.transform, distance = d });
                }
            }
            return hits.ToArray();
        }

        /// <summary>Where the ray enters the box, or null; a ray that starts inside hits nothing.</summary>
        private static float? Entry(Vector3 o, Vector3 d, Vector3 min, Vector3 max) {
            float near = 0, far = float.PositiveInfinity;
            bool inside = true;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++) {
                if (oo[i] < lo[i] || oo[i] > hi[i]) { inside = false; }
                if (Math.Abs(dd[i]) < 1e-8f) {
                    if (oo[i] < lo[i] || oo[i] > hi[i]) { return null; }
                    continue;
                }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return inside || near > far ? null : near;
        }

        private static readonly Dictionary<Collider, (Vector3, Vector3)> still = new Dictionary<Collider, (Vector3, Vector3)>();
        private static List<Collider> colliders = new List<Collider>();
        private static int collidersFrame = -1;

        /// <summary>The active colliders, gathered once a frame (one made during the frame takes part from the next).</summary>
        internal static IEnumerable<Collider> Colliders() {
            if (collidersFrame != Engine.frame) {
                colliders = Engine.ActiveObjects().SelectMany(go => go.components.OfType<Collider>()).ToList();
                collidersFrame = Engine.frame;
                still.Clear();
            }
            return colliders.Where(c => !c.destroyed && c.gameObject.activeInHierarchy);
        }

        /// <summary>A collider's box; one without a body does not move, so its box is kept for the frame.</summary>
        internal static (Vector3 min, Vector3 max) BoundsOf(Collider c) {
            if (c.HasBody) { return c.Bounds(); }
            Colliders();
            if (!still.TryGetValue(c, out var box)) { still[c] = box = c.Bounds(); }
            return box;
        }

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        /// <summary>True when one is the other's object or below it: those never touch.</summary>
        internal static bool Related(Collider a, Collider b) {
            for (Transform t = a.transform; t != null; t = t.parent) { if (t == b.transform) { return true; } }
            for (Transform t = b.transform; t != null; t = t.parent) { if (t == a.transform) { return true; } }
            return false;
        }

        /// <summary>One physics step, before the scripts' Update: bodies move, then trigger messages.</summary>
        internal static void Step() {
            // Bodies move by Time.deltaTime once per frame, whereas Unity's physics advances in
            // fixed timesteps.
            foreach (Rigidbody body in Engine.ActiveObjects().SelectMany(go => go.components.OfType<Rigidbody>()).ToList()) {
                if (body.isKinematic || body.destroyed) { continue; }
                if (body.useGravity) { body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime; }
                // The position changes with no check against other colliders, so a body passes
                // through solid ones that would stop it in Unity.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            List<Collider> all = Colliders().ToList();
            var bounds = all.ToDictionary(c => c, BoundsOf);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all.Where(c => c.HasBody)) {
                foreach (Collider b in all) {
                    if (a == b || (!a.isTrigger && !b.isTrigger) || (b.HasBody && now.Contains((b, a))) || Related(a, b)) { continue; }
                    if (Overlap(bounds[a], bounds[b])) { now.Add((a, b)); }
                }
            }
            var before = touching;
            touching = now;
            foreach ((Collider a, Collider b) in now) {
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Tell(a, b, message);
            }
            foreach ((Collider a, Collider b) in before) {
                if (!now.Contains((a, b)) && all.Contains(a) && all.Contains(b)) { Tell(a, b, "OnTriggerExit"); }
            }
        }

        private static void Tell(Collider a, Collider b, string message) {
            foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                if (!b.destroyed && !mb.destroyed) { Engine.Send(mb, message, b); }
            }
            foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) {
                if (!a.destroyed && !mb.destroyed) { Engine.Send(mb, message, a); }
            }
        }

        internal static void Clear() => touching.Clear();
    }
}
