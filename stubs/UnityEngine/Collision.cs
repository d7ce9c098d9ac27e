// Stand-in for the Unity engine: Collision and ContactPoint, what OnCollisionEnter/Stay/Exit receive.
using System;

namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Normal;

        internal ContactPoint(Vector3 normal)
        {
            m_Normal = normal;
        }

        /// <summary>Points out of the other collider toward the receiver.</summary>
        public Vector3 normal => m_Normal;
    }

    /// <summary>One contact as seen by its receiver: every member describes the OTHER side.</summary>
    public class Collision
    {
        private readonly Collider otherCollider;
        private readonly Rigidbody otherBody;
        private readonly ContactPoint[] contactPoints;

        public Collision()
        {
            contactPoints = Array.Empty<ContactPoint>();
        }

        internal Collision(Collider otherCollider, Rigidbody otherBody, ContactPoint[] contactPoints)
        {
            this.otherCollider = otherCollider;
            this.otherBody = otherBody;
            this.contactPoints = contactPoints ?? Array.Empty<ContactPoint>();
        }

        /// <summary>The other side's Rigidbody object when it has one, else its collider's object.</summary>
        public GameObject gameObject => otherBody != null ? otherBody.gameObject : otherCollider != null ? otherCollider.gameObject : null;

        public ContactPoint[] contacts => (ContactPoint[])contactPoints.Clone();
    }
}
