// Stand-in for Unity's UnityEngine physics: boxes only, no gravity, no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        internal static T[] Active<T>() =>
            GameObject.Scene.Where(o => o.ActiveInHierarchy).SelectMany(o => o.Components.OfType<T>()).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Active<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.DistanceTo(position) <= radius).ToArray();

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance)
        {
            int steps = (int)Math.Ceiling(maxDistance / radius), count = 0;
            foreach (Collider collider in Active<Collider>())
            {
                // Samples points starting at the origin, so colliders overlapping the start count,
                // which Unity's sphere casts skip. Layers are not filtered.
                if (count < results.Length && Enumerable.Range(0, steps + 1).Any(i => collider.DistanceTo(origin + direction.normalized * (maxDistance * i / steps)) <= radius))
                    results[count++] = new RaycastHit { transform = collider.transform };
            }
            return count;
        }

        internal static void Step(float step)
        {
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    Vector3 velocity = (body.linearVelocity + body.Force * step) / (1f + step * body.linearDamping);
                    body.linearVelocity = velocity.magnitude > body.maxLinearVelocity ? velocity.normalized * body.maxLinearVelocity : velocity;
                    body.position += body.linearVelocity * step;
                    if (body.PendingRotation is Quaternion rotation) body.rotation = rotation;
                    body.PendingRotation = null;
                }
                body.Force = Vector3.zero;
            }

            IEnumerable<Collider> colliders = Active<Collider>();
            HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
            // Needs no Rigidbody on either object, unlike Unity, where one side must have a
            // Rigidbody or CharacterController.
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c != trigger && c.Overlaps(trigger)))
                {
                    touching.Add((trigger, other));
                    if (_touching.Contains((trigger, other))) continue;
                    PlayerLoop.Send(trigger.gameObject, "OnTriggerEnter", other);
                    PlayerLoop.Send(other.gameObject, "OnTriggerEnter", trigger);
                }
            }
            _touching = touching;
        }
    }
}
