// Stand-in for Unity's physics, plain: colliders, CharacterController, Rigidbody and raycasts.
// Contacts, triggers and blocking come with the match (see Physics.Step).
using System.Linq;

namespace UnityEngine {
    public class Collider : Component {
        public bool isTrigger { get; set; }

        public Vector3 ClosestPoint(Vector3 position) => transform.position;
        public Vector3 ClosestPointOnBounds(Vector3 position) => transform.position;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider {
        public Vector3 velocity { get; private set; }

        public bool SimpleMove(Vector3 speed) {
            velocity = new Vector3(speed.x, 0, speed.z);
            transform.position += velocity * Time.deltaTime;
            return true;
        }
    }

    public class Rigidbody : Component {
        internal Vector3 velocity;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        public void AddForce(Vector3 force) => velocity += force;
    }

    public struct RaycastHit {
        public Transform transform { get; internal set; }
    }

    public static class Physics {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
            RaycastHit[] hits = RaycastAll(origin, direction, float.PositiveInfinity);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => new RaycastHit[0];

        internal static void Step() { }
    }
}
