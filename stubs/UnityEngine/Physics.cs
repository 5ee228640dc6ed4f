/*
 * Stand-in for Unity's physics. Physics.Raycast tests the enabled Box and Capsule colliders of active
 * objects as axis-aligned boxes (a collider that holds the ray's origin is not hit, as in Unity).
 * Rigidbody keeps its values and adds impulses to its velocities; nothing simulates it. Collisions
 * come from the host.
 */
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            var colliders = PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled);
            foreach (var collider in colliders)
            {
                var b = collider.bounds;
                if (b.Contains(ray.origin)) continue;
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis], min = b.min[axis], max = b.max[axis];
                    if (Math.Abs(d) < 1e-7f)
                    {
                        if (o < min || o > max) near = float.MaxValue;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < nearest)
                {
                    nearest = near;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = collider };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The body that owns this collider: the nearest Rigidbody on it or above it.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }

        internal virtual Vector3 localCenter => Vector3.zero;
        internal virtual Vector3 localExtents => Vector3.zero;

        /// <summary>The world-space box around the collider's local box.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
                for (int i = 0; i < 8; i++)
                {
                    var corner = transform.TransformPoint(localCenter + Vector3.Scale(localExtents,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1)));
                    min = Vector3.Min(min, corner);
                    max = Vector3.Max(max, corner);
                }
                return new Bounds(min, max);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 localCenter => center;
        internal override Vector3 localExtents => size / 2;
    }

    /// <summary>A capsule standing along its local Y axis.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 localCenter => center;
        internal override Vector3 localExtents => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public enum ForceMode { Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionZ = 8, FreezeRotationY = 32 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque;

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Collider thisCollider { get; set; }
    }

    /// <summary>What the host's physics hands to OnCollisionEnter: the other collider and the contacts.</summary>
    public class Collision
    {
        public Collision(Collider thisCollider, Collider other, Vector3 point)
        {
            collider = other;
            contacts = new[] { new ContactPoint { point = point, thisCollider = thisCollider } };
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; }
    }
}
