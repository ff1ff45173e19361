// Stand-in for the Unity engine's physics, over sphere colliders only: overlap and ray queries, and
// a step that moves rigidbodies by their velocity and sends OnTriggerEnter/OnTriggerStay.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.VelocityChange) velocity += force;
            else if (mode == ForceMode.Impulse) velocity += force / mass;
            else if (mode == ForceMode.Acceleration) velocity += force * Time.deltaTime;
            else velocity += force * (Time.deltaTime / mass);
        }

        /// <summary>Spheres do not spin here, so the push at a point is a push of the body.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => s_touching.Clear();

        static List<SphereCollider> Colliders() => EngineHost.All().SelectMany(g => g.m_components).OfType<SphereCollider>().Where(c => c.m_enabled).ToList();

        static bool Included(Collider c, int layerMask, QueryTriggerInteraction q) =>
            (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Colliders().Where(c => Included(c, layerMask, queryTriggerInteraction) && Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray<Collider>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var c in Colliders())
            {
                if (!Included(c, layerMask, queryTriggerInteraction)) continue;
                var offset = origin - c.transform.position;
                float b = Vector3.Dot(offset, d), outside = offset.sqrMagnitude - c.radius * c.radius;
                // A ray that starts inside a collider does not hit it.
                if (outside < 0 || b * b - outside < 0) continue;
                float t = -b - Mathf.Sqrt(b * b - outside);
                if (t < 0 || t > maxDistance || (hitInfo.collider != null && t >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// No gravity is applied, and bodies pass through one another. Only trigger pairs get
        /// messages, with no OnTriggerExit when they part, and unlike Unity, a pair is reported
        /// even when neither side has a Rigidbody.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in EngineHost.All().SelectMany(g => g.m_components).OfType<Rigidbody>().ToList())
                body.transform.position += body.velocity * deltaTime;

            var colliders = Colliders();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    var message = s_touching.Contains((a, b)) || s_touching.Contains((b, a)) ? "OnTriggerStay" : "OnTriggerEnter";
                    touching.Add((a, b));
                    a.gameObject.SendMessage(message, b);
                    b.gameObject.SendMessage(message, a);
                }
            }
            s_touching = touching;
        }
    }
}
