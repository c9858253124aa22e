// Stand-in for the Unity engine (plain physics): colliders, Rigidbody, and the data the physics messages and rays carry.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; }
                return null;
            }
        }

        internal Vector3 WorldCenter => transform.TransformPoint(center);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true, isKinematic;
        public Vector3 velocity;
        internal Vector3 acceleration;

        /// <summary>A continuous force on a body of unit mass, applied over the next step.</summary>
        public void AddForce(Vector3 force) => acceleration += force;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// A hit here carries only the collider and the distance. Unity's RaycastHit also reports
        /// the hit point and normal, which cannot be read from this struct.
        /// </summary>
        public float distance { get; internal set; }
    }
}
