// Stand-in for the Unity engine: Collider and BoxCollider, the boxes PhysicsWorld tests.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Collider, there is no Raycast or ClosestPoint method.
    /// </summary>
    public class Collider : Component
    {
        /// <summary>Every Collider made, in creation order; PhysicsWorld filters the live scene ones.</summary>
        internal static readonly List<Collider> All = new List<Collider>();

        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public Collider()
        {
            All.Add(this);
        }

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                Transform current = transform;
                while (current != null)
                {
                    Rigidbody body = current.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                    current = current.parent;
                }
                return null;
            }
        }

        /// <summary>
        /// Unity exposes a collider's world box as the public bounds property; here it is only this
        /// internal method, so game code cannot read it.
        /// </summary>
        internal virtual Bounds ComputeWorldBounds() => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        /// <summary>The box's eight corners carried through the transform hierarchy, enclosed in an axis-aligned box.</summary>
        internal override Bounds ComputeWorldBounds()
        {
            Vector3 half = m_Size * 0.5f;
            Vector3 low = Vector3.positiveInfinity;
            Vector3 high = Vector3.negativeInfinity;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 local = new Vector3(
                    m_Center.x + ((corner & 1) == 0 ? -half.x : half.x),
                    m_Center.y + ((corner & 2) == 0 ? -half.y : half.y),
                    m_Center.z + ((corner & 4) == 0 ? -half.z : half.z));
                Vector3 world = PhysicsWorld.LocalToWorldPoint(transform, local);
                low = Vector3.Min(low, world);
                high = Vector3.Max(high, world);
            }
            Bounds result = new Bounds();
            result.SetMinMax(low, high);
            return result;
        }
    }
}
