// Stand-in for the Unity engine: Rigidbody, a body moved by PhysicsWorld each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = FreezePositionX | FreezePositionY | FreezePositionZ,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = FreezeRotationX | FreezeRotationY | FreezeRotationZ,
        FreezeAll = FreezePosition | FreezeRotation
    }

    public class Rigidbody : Component
    {
        /// <summary>Every Rigidbody made, in creation order; PhysicsWorld filters the live scene ones.</summary>
        internal static readonly List<Rigidbody> All = new List<Rigidbody>();

        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private RigidbodyConstraints m_Constraints;

        [NonSerialized] private Vector3 linearVelocity;
        [NonSerialized] private Vector3 angularVelocityValue;
        [NonSerialized] private float maxAngularVelocityValue = 7f;
        [NonSerialized] private Quaternion inertiaRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 pendingAcceleration;
        [NonSerialized] internal Vector3 pendingVelocityChange;
        [NonSerialized] internal Vector3 pendingTorqueAcceleration;
        [NonSerialized] internal Vector3 pendingAngularVelocityChange;
        [NonSerialized] internal bool hasPendingPosition;
        [NonSerialized] internal Vector3 pendingPosition;
        [NonSerialized] internal bool hasPendingRotation;
        [NonSerialized] internal Quaternion pendingRotation;
        [NonSerialized] internal bool sleeping;

        public Rigidbody()
        {
            All.Add(this);
        }

        public Vector3 velocity
        {
            get => linearVelocity;
            set
            {
                linearVelocity = value;
                sleeping = false;
            }
        }

        public Vector3 angularVelocity
        {
            get => angularVelocityValue;
            set
            {
                angularVelocityValue = value;
                sleeping = false;
            }
        }

        public float mass
        {
            get => m_Mass;
            set => m_Mass = Math.Max(value, 1e-7f);
        }

        public float drag
        {
            get => m_Drag;
            set => m_Drag = value;
        }

        public float angularDrag
        {
            get => m_AngularDrag;
            set => m_AngularDrag = value;
        }

        public bool useGravity
        {
            get => m_UseGravity;
            set => m_UseGravity = value;
        }

        public bool isKinematic
        {
            get => m_IsKinematic;
            set => m_IsKinematic = value;
        }

        public RigidbodyConstraints constraints
        {
            get => m_Constraints;
            set => m_Constraints = value;
        }

        /// <summary>Rad/s; as in the physics engine only its size counts (a negative value limits like its absolute value).</summary>
        public float maxAngularVelocity
        {
            get => maxAngularVelocityValue;
            set => maxAngularVelocityValue = value;
        }

        public Quaternion inertiaTensorRotation
        {
            get => inertiaRotation;
            set => inertiaRotation = value;
        }

        /// <summary>
        /// In this stub, reads and writes go straight to the transform, so a new position shows at
        /// once; in Unity, setting Rigidbody.position moves the body and the transform follows only
        /// after the next physics step.
        /// </summary>
        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// In this stub, the rotation is read from and written to the transform directly; in Unity,
        /// setting Rigidbody.rotation turns the body, and the transform is updated only after the
        /// next physics step.
        /// </summary>
        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);

        /// <summary>Forces gather until the next fixed step; a kinematic body ignores them.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic)
            {
                return;
            }
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAcceleration += force / m_Mass;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    pendingVelocityChange += force / m_Mass;
                    break;
                case ForceMode.VelocityChange:
                    pendingVelocityChange += force;
                    break;
            }
            sleeping = false;
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (m_IsKinematic)
            {
                return;
            }
            Vector3 inertia = PhysicsWorld.InertiaOf(this);
            Vector3 perInertia = new Vector3(torque.x / inertia.x, torque.y / inertia.y, torque.z / inertia.z);
            switch (mode)
            {
                case ForceMode.Force:
                    pendingTorqueAcceleration += perInertia;
                    break;
                case ForceMode.Acceleration:
                    pendingTorqueAcceleration += torque;
                    break;
                case ForceMode.Impulse:
                    pendingAngularVelocityChange += perInertia;
                    break;
                case ForceMode.VelocityChange:
                    pendingAngularVelocityChange += torque;
                    break;
            }
            sleeping = false;
        }

        /// <summary>The body moves there at the next fixed step.</summary>
        public void MovePosition(Vector3 position)
        {
            pendingPosition = position;
            hasPendingPosition = true;
        }

        /// <summary>The body turns to that rotation at the next fixed step.</summary>
        public void MoveRotation(Quaternion rot)
        {
            pendingRotation = rot;
            hasPendingRotation = true;
        }

        /// <summary>Stops the body and keeps it still for the next fixed step.</summary>
        public void Sleep()
        {
            linearVelocity = Vector3.zero;
            angularVelocityValue = Vector3.zero;
            ClearPendingForces();
            sleeping = true;
        }

        /// <summary>The inertia is always derived from the collider, so this only resets its rotation.</summary>
        public void ResetInertiaTensor()
        {
            inertiaRotation = Quaternion.identity;
        }

        internal void ClearPendingForces()
        {
            pendingAcceleration = Vector3.zero;
            pendingVelocityChange = Vector3.zero;
            pendingTorqueAcceleration = Vector3.zero;
            pendingAngularVelocityChange = Vector3.zero;
        }
    }
}
