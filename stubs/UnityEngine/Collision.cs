// Stand-in for the Unity engine: Collision and ContactPoint, what OnCollisionEnter/Stay/Exit receive.
using System;

namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_ThisCollider;
        internal Collider m_OtherCollider;
        internal float m_Separation;

        internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
        {
            m_Point = point;
            m_Normal = normal;
            m_ThisCollider = thisCollider;
            m_OtherCollider = otherCollider;
            m_Separation = separation;
        }

        public Vector3 point => m_Point;

        /// <summary>Points out of the other collider toward the receiver.</summary>
        public Vector3 normal => m_Normal;

        public Collider thisCollider => m_ThisCollider;

        public Collider otherCollider => m_OtherCollider;

        public float separation => m_Separation;
    }

    /// <summary>One contact as seen by its receiver: every member describes the OTHER side.</summary>
    public class Collision
    {
        private readonly Collider otherCollider;
        private readonly Rigidbody otherBody;
        private readonly ContactPoint[] contactPoints;
        private readonly Vector3 relative;

        public Collision()
        {
            contactPoints = Array.Empty<ContactPoint>();
        }

        internal Collision(Collider otherCollider, Rigidbody otherBody, ContactPoint[] contactPoints, Vector3 relativeVelocity)
        {
            this.otherCollider = otherCollider;
            this.otherBody = otherBody;
            this.contactPoints = contactPoints ?? Array.Empty<ContactPoint>();
            relative = relativeVelocity;
        }

        public Collider collider => otherCollider;

        public Rigidbody rigidbody => otherBody;

        /// <summary>The other side's Rigidbody object when it has one, else its collider's object.</summary>
        public GameObject gameObject => otherBody != null ? otherBody.gameObject : otherCollider != null ? otherCollider.gameObject : null;

        public Transform transform => otherBody != null ? otherBody.transform : otherCollider != null ? otherCollider.transform : null;

        public Vector3 relativeVelocity => relative;

        public Vector3 impulse => Vector3.zero;

        public int contactCount => contactPoints.Length;

        public ContactPoint[] contacts => (ContactPoint[])contactPoints.Clone();

        public ContactPoint GetContact(int index) => contactPoints[index];

        public int GetContacts(ContactPoint[] contacts)
        {
            int count = Math.Min(contacts.Length, contactPoints.Length);
            Array.Copy(contactPoints, contacts, count);
            return count;
        }
    }
}
