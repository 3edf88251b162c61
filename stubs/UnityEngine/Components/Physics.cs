// Stand-in for Unity's Rigidbody, Collider, Collision and ForceMode: they keep what is set; forces change
// the velocities as one physics step would (mass and inertia 1), and nothing moves.
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        const float fixedStep = 0.02f; // Unity's default physics step

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        /// <summary>A force away from the position, fading to nothing at the radius (0: no fading).</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (isKinematic || (explosionRadius > 0f && distance > explosionRadius)) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            velocity += away.normalized * (explosionForce * falloff * fixedStep);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            angularVelocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? torque * fixedStep : torque;
        }
    }

    public class Collider : Component
    {
        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; }

        /// <summary>The object of the collider's Rigidbody when it has one, as Unity's.</summary>
        public GameObject gameObject
        {
            get
            {
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.gameObject : collider.gameObject;
            }
        }
    }
}
