// Stand-in for the game engine's physics: rigid bodies that keep their motion and move each fixed step,
// colliders with box bounds, contact reports and a bounds raycast. Contacts are not simulated: the host
// sends OnTrigger*/OnCollision* with GameObject.SendMessage, as the engine's physics would report them.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic, useGravity = true;
        public CollisionDetectionMode collisionDetectionMode;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime / mass : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
                : mode == ForceMode.Impulse ? force / mass : force;
        }
        public void AddTorque(float x, float y, float z, ForceMode mode) => AddTorque(new Vector3(x, y, z), mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            angularVelocity += mode == ForceMode.Impulse ? torque / mass : mode == ForceMode.VelocityChange ? torque : torque * Time.fixedDeltaTime / mass;
        }
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius) => AddExplosionForce(force, explosionPosition, radius, 0, ForceMode.Force);
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier, ForceMode mode = ForceMode.Force)
        {
            Vector3 origin = explosionPosition - Vector3.up * upwardsModifier, d = position - origin;
            float dist = Vector3.Distance(position, explosionPosition);
            if (radius > 0 && dist > radius) return;
            float scale = radius > 0 ? 1 - dist / radius : 1;
            AddForce((d.sqrMagnitude < 1e-8f ? Vector3.up : d.normalized) * force * scale, mode);
        }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;

        internal void Step(float dt)
        {
            if (isKinematic || !gameObject.activeInHierarchy) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Mathf.Clamp01(1 - drag * dt);
            angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 1e-8f)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        internal virtual Vector3 Size => Vector3.one;
        public Vector3 center;
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 c = transform.TransformPoint(center), h = Vector3.Scale(transform.lossyScale, Size) / 2;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            return (c - h, c + h);
        }
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 Size => size; }
    /// <summary>
    /// Raycast uses only the bounding box, so a sphere is treated as a box whose side is twice the
    /// radius. Unity tests against the sphere itself.
    /// </summary>
    public class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 Size => Vector3.one * radius * 2; }

    public class Collision
    {
        /// <summary>Host: the contact with the other collider, as the engine's physics reports it.</summary>
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(dt);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (min, max) = c.Bounds();
                // Because tmin starts at 0, a ray whose origin lies inside a collider hits it at
                // distance 0. Unity's Raycast does not report colliders that the ray starts
                // inside.
                float tmin = 0, tmax = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (Math.Abs(d) < 1e-8f) { miss = o < min[i] || o > max[i]; continue; }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (!miss && tmin <= best) { best = tmin; hit = new RaycastHit { point = ray.origin + ray.direction * tmin, distance = tmin, collider = c }; }
            }
            return hit.collider != null;
        }
    }
}
