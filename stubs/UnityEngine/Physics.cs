// Stand-in for UnityEngine's physics (Unity engine stand-in): bodies and colliders keep the values the
// code sets; nothing is simulated and Physics.Raycast hits nothing.
using System;

namespace UnityEngine
{
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public partial struct LayerMask
    {
        /// <summary>
        /// Only "Default" and "UI" are known in this stub; Unity also names its other built-in
        /// layers and the project's own, so those names give -1 only here.
        /// </summary>
        public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1; }
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public static partial class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default(RaycastHit); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return new RaycastHit[0]; }
    }

    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public void SetMaxAngularVelocity(float a) { maxAngularVelocity = a; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7f;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool IsSleeping() { return velocity == Vector3.zero; }
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { }
        /// <summary>
        /// Velocity changes at once in this stub, unlike Unity, which applies the force in the next
        /// physics step; with force (10,0,0), fixedDeltaTime 0.02 and mass 2, velocity gains
        /// (0.1,0,0).
        /// </summary>
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime / mass; }
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque * Time.fixedDeltaTime; }
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
    }
    public partial class BoxCollider : Collider { public Vector3 center { get; set; } public Vector3 size { get; set; } = Vector3.one; }
    public partial class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }

    public partial class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        // The obsolete member, which Unity answers with relativeVelocity.
        public Vector3 impactForceSum { get { return relativeVelocity; } }
        public Vector3 relativeVelocity { get; set; }
    }
}
