// Stand-ins for Ray, RaycastHit, Collider, BoxCollider and Physics.Raycast. There is no physics:
// the host says which object is under the pointer (Physics.PointerTarget), and a ray hits that
// object's collider when it is active.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { }

    public static class Physics
    {
        /// <summary>Set by the host: the object under the pointer, or null for nothing.</summary>
        public static GameObject PointerTarget { get; set; }

        /// <summary>
        /// Hits the pointer's object when it is active. What the pointer is on is clickable, so it is
        /// taken to carry a collider: one without gets a BoxCollider, as a scene's clickable object has.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var target = PointerTarget;
            if (target == null || !target.activeInHierarchy) return false;
            var collider = target.GetComponent<Collider>() ?? target.AddComponent<BoxCollider>();
            var point = target.transform.position;
            hitInfo = new RaycastHit { collider = collider, point = point, distance = Vector3.Distance(ray.origin, point) };
            return true;
        }
    }
}
