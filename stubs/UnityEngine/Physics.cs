// Stand-in for the Unity engine: Physics settings and PhysicsWorld, the plain box physics run each fixed step.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>Colliders closer than this count as touching (Unity's default contact offset).</summary>
        public static float defaultContactOffset = 0.01f;
    }

    /// <summary>
    /// Called by the frame loop once per fixed step after FixedUpdate: integrates every dynamic
    /// Rigidbody, pushes dynamic bodies out of the boxes they overlap and sends the trigger and
    /// collision messages.
    /// </summary>
    internal static class PhysicsWorld
    {
        /// <summary>The project's layer whose objects collide with nothing.</summary>
        internal const int IgnoreCollisionLayer = 16;

        private const int SolverPasses = 4;

        private static Dictionary<PairKey, Contact> contacts = new Dictionary<PairKey, Contact>();
        private static Dictionary<Collider, Bounds> previousBounds = new Dictionary<Collider, Bounds>(ReferenceEqualityComparer.Instance);
        private static bool subscribed;

        internal static void Step(float deltaTime)
        {
            if (!subscribed)
            {
                EngineHost.WorldReset += Reset;
                subscribed = true;
            }

            RemoveDestroyed(Rigidbody.All);
            RemoveDestroyed(Collider.All);

            foreach (Rigidbody body in Rigidbody.All.ToArray())
            {
                if (body.gameObject == null || !IsLive(body.gameObject))
                {
                    continue;
                }
                Integrate(body, deltaTime);
            }

            List<Entry> bodyEntries = new List<Entry>();
            List<Entry> staticEntries = new List<Entry>();
            CollectEntries(bodyEntries, staticEntries);

            // A push can press a body into a third box (a stack), so the pairs are gone through
            // again while pushes happen, a few times at most.
            Dictionary<PairKey, Contact> current = new Dictionary<PairKey, Contact>();
            for (int pass = 0; pass < SolverPasses; pass++)
            {
                bool pushed = false;
                for (int first = 0; first < bodyEntries.Count; first++)
                {
                    for (int second = first + 1; second < bodyEntries.Count; second++)
                    {
                        pushed |= TestPair(bodyEntries[first], bodyEntries[second], bodyEntries, current);
                    }
                    foreach (Entry other in staticEntries)
                    {
                        pushed |= TestPair(bodyEntries[first], other, bodyEntries, current);
                    }
                }
                if (!pushed)
                {
                    break;
                }
            }

            Dictionary<Collider, Bounds> nextBounds = new Dictionary<Collider, Bounds>(ReferenceEqualityComparer.Instance);
            foreach (Entry entry in bodyEntries)
            {
                nextBounds[entry.Collider] = entry.Bounds;
            }
            foreach (Entry entry in staticEntries)
            {
                nextBounds[entry.Collider] = entry.Bounds;
            }
            previousBounds = nextBounds;

            Dictionary<PairKey, Contact> previous = contacts;
            contacts = current;
            DispatchMessages(previous, current);
        }

        /// <summary>A point in the transform's local space carried up through its parents to world space.</summary>
        internal static Vector3 LocalToWorldPoint(Transform transform, Vector3 point)
        {
            Transform current = transform;
            while (current != null)
            {
                point = current.localRotation * Vector3.Scale(current.localScale, point) + current.localPosition;
                current = current.parent;
            }
            return point;
        }

        /// <summary>Diagonal inertia of a solid box the size of the body's own box collider (a unit cube without one).</summary>
        internal static Vector3 InertiaOf(Rigidbody body)
        {
            float mass = body.mass;
            BoxCollider box = body.GetComponent<BoxCollider>();
            // In this stub, only a BoxCollider on the body's own object counts, taken as its
            // axis-aligned world bounds. Unity derives the inertia tensor from every collider
            // attached to the body.
            Vector3 size = box != null ? box.ComputeWorldBounds().size : Vector3.one;
            Vector3 inertia = new Vector3(
                mass / 12f * (size.y * size.y + size.z * size.z),
                mass / 12f * (size.x * size.x + size.z * size.z),
                mass / 12f * (size.x * size.x + size.y * size.y));
            return Vector3.Max(inertia, new Vector3(1e-4f, 1e-4f, 1e-4f));
        }

        private static void Reset()
        {
            contacts = new Dictionary<PairKey, Contact>();
            previousBounds = new Dictionary<Collider, Bounds>(ReferenceEqualityComparer.Instance);
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Physics.defaultContactOffset = 0.01f;
        }

        private static bool IsLive(GameObject gameObject) => gameObject != null && gameObject.IsInScene && gameObject.activeInHierarchy;

        private static void RemoveDestroyed<T>(List<T> list) where T : Object
        {
            list.RemoveAll(item => item == null);
        }

        private static void Integrate(Rigidbody body, float deltaTime)
        {
            Transform transform = body.transform;
            if (body.hasPendingPosition)
            {
                transform.position = body.pendingPosition;
                body.hasPendingPosition = false;
            }
            if (body.hasPendingRotation)
            {
                transform.rotation = body.pendingRotation;
                body.hasPendingRotation = false;
            }
            if (body.isKinematic)
            {
                body.ClearPendingForces();
                return;
            }
            if (body.sleeping)
            {
                body.sleeping = false;
                body.ClearPendingForces();
                return;
            }

            RigidbodyConstraints constraints = body.constraints;
            Vector3 acceleration = body.pendingAcceleration;
            if (body.useGravity)
            {
                acceleration += Physics.gravity;
            }
            Vector3 velocity = body.velocity + body.pendingVelocityChange + acceleration * deltaTime;
            if (body.drag > 0f)
            {
                velocity *= Math.Max(0f, 1f - body.drag * deltaTime);
            }
            velocity = FreezeAxes(velocity, constraints, RigidbodyConstraints.FreezePositionX,
                RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);

            Vector3 angular = body.angularVelocity + body.pendingAngularVelocityChange + body.pendingTorqueAcceleration * deltaTime;
            if (body.angularDrag > 0f)
            {
                angular *= Math.Max(0f, 1f - body.angularDrag * deltaTime);
            }
            angular = FreezeAxes(angular, constraints, RigidbodyConstraints.FreezeRotationX,
                RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
            float maxAngular = Math.Abs(body.maxAngularVelocity);
            if (angular.sqrMagnitude > maxAngular * maxAngular)
            {
                angular = angular.normalized * maxAngular;
            }

            body.ClearPendingForces();
            body.velocity = velocity;
            body.angularVelocity = angular;

            if (velocity.sqrMagnitude > 0f)
            {
                transform.position += velocity * deltaTime;
            }
            float speed = angular.magnitude;
            if (speed > 0f)
            {
                Quaternion turn = Quaternion.AngleAxis(speed * deltaTime * Mathf.Rad2Deg, angular / speed);
                transform.rotation = turn * transform.rotation;
            }
        }

        private static Vector3 FreezeAxes(Vector3 value, RigidbodyConstraints constraints,
            RigidbodyConstraints freezeX, RigidbodyConstraints freezeY, RigidbodyConstraints freezeZ)
        {
            if ((constraints & freezeX) != 0)
            {
                value.x = 0f;
            }
            if ((constraints & freezeY) != 0)
            {
                value.y = 0f;
            }
            if ((constraints & freezeZ) != 0)
            {
                value.z = 0f;
            }
            return value;
        }

        private static bool IsPositionFrozen(Rigidbody body, int axis)
        {
            RigidbodyConstraints flag = axis == 0 ? RigidbodyConstraints.FreezePositionX
                : axis == 1 ? RigidbodyConstraints.FreezePositionY : RigidbodyConstraints.FreezePositionZ;
            return (body.constraints & flag) != 0;
        }

        private static void CollectEntries(List<Entry> bodyEntries, List<Entry> staticEntries)
        {
            foreach (Collider collider in Collider.All)
            {
                GameObject owner = collider.gameObject;
                // In this stub, the only filtering is this one fixed layer. Unity also applies the
                // project's layer collision matrix and pairs excluded with
                // Physics.IgnoreCollision.
                if (owner == null || !collider.enabled || !IsLive(owner) || owner.layer == IgnoreCollisionLayer)
                {
                    continue;
                }
                // In this stub, every collider is reduced to its axis-aligned world box, so
                // rotated boxes, spheres and capsules collide as that box. Unity tests each
                // collider's real shape.
                Bounds bounds = collider.ComputeWorldBounds();
                Entry entry = new Entry
                {
                    Collider = collider,
                    Body = collider.attachedRigidbody,
                    Bounds = bounds,
                    PreviousBounds = previousBounds.TryGetValue(collider, out Bounds previous) ? previous : bounds
                };
                if (entry.Body != null)
                {
                    bodyEntries.Add(entry);
                }
                else
                {
                    staticEntries.Add(entry);
                }
            }
        }

        /// <summary>
        /// Records the pair's contact (the first one found in this step is kept) and pushes a
        /// dynamic body out; true when something was pushed.
        /// </summary>
        private static bool TestPair(Entry first, Entry second, List<Entry> bodyEntries, Dictionary<PairKey, Contact> current)
        {
            if (first.Body != null && ReferenceEquals(first.Body, second.Body))
            {
                return false;
            }
            Vector3 firstMin = first.Bounds.min;
            Vector3 firstMax = first.Bounds.max;
            Vector3 secondMin = second.Bounds.min;
            Vector3 secondMax = second.Bounds.max;
            Vector3 overlap = Vector3.Min(firstMax, secondMax) - Vector3.Max(firstMin, secondMin);
            PairKey key = new PairKey(first.Collider, second.Collider);

            if (first.Collider.isTrigger || second.Collider.isTrigger)
            {
                if (overlap.x > 0f && overlap.y > 0f && overlap.z > 0f && !current.ContainsKey(key))
                {
                    current[key] = new Contact(first, second, true, Vector3.zero);
                }
                return false;
            }

            bool firstDynamic = first.Body != null && !first.Body.isKinematic;
            bool secondDynamic = second.Body != null && !second.Body.isKinematic;
            if (!firstDynamic && !secondDynamic)
            {
                return false;
            }
            float skin = Physics.defaultContactOffset;
            if (overlap.x < -skin || overlap.y < -skin || overlap.z < -skin)
            {
                return false;
            }

            int axis = ChooseAxis(first, second, overlap, firstDynamic, secondDynamic);
            Vector3 firstCenter = first.Bounds.center;
            Vector3 secondCenter = second.Bounds.center;
            if (WasSeparated(first, second, axis))
            {
                firstCenter = first.PreviousBounds.center;
                secondCenter = second.PreviousBounds.center;
            }
            float sign = firstCenter[axis] >= secondCenter[axis] ? 1f : -1f;
            Vector3 normal = Vector3.zero;
            normal[axis] = sign;

            float depth = overlap[axis];
            bool pushed = false;
            if (depth > 0f)
            {
                bool firstMoves = firstDynamic && !IsPositionFrozen(first.Body, axis);
                bool secondMoves = secondDynamic && !IsPositionFrozen(second.Body, axis);
                pushed = firstMoves || secondMoves;
                if (firstMoves && secondMoves)
                {
                    // In this stub, the depth is split evenly between two moving bodies whatever
                    // their masses. Unity's solver lets the lighter body give way more.
                    Push(first.Body, normal * (depth * 0.5f), bodyEntries);
                    Push(second.Body, -normal * (depth * 0.5f), bodyEntries);
                }
                else if (firstMoves)
                {
                    Push(first.Body, normal * depth, bodyEntries);
                }
                else if (secondMoves)
                {
                    Push(second.Body, -normal * depth, bodyEntries);
                }
                // In this stub, the part of the velocity going into the surface is simply removed:
                // there is no bounce and no friction. In Unity, the colliders' physic materials
                // decide bounciness and friction.
                if (firstDynamic)
                {
                    StopInto(first.Body, normal);
                }
                if (secondDynamic)
                {
                    StopInto(second.Body, -normal);
                }
            }

            if (!current.ContainsKey(key))
            {
                current[key] = new Contact(first, second, false, normal);
            }
            return pushed;
        }

        /// <summary>
        /// The axis of least overlap, preferring axes on which the boxes were apart at the previous
        /// step (the side they came in from) and on which a dynamic body may move.
        /// </summary>
        private static int ChooseAxis(Entry first, Entry second, Vector3 overlap, bool firstDynamic, bool secondDynamic)
        {
            int best = -1;
            int bestRank = int.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                bool movable = (firstDynamic && !IsPositionFrozen(first.Body, axis)) || (secondDynamic && !IsPositionFrozen(second.Body, axis));
                bool separated = WasSeparated(first, second, axis);
                int rank = (movable ? 0 : 2) + (separated ? 0 : 1);
                if (rank < bestRank || (rank == bestRank && overlap[axis] < overlap[best]))
                {
                    best = axis;
                    bestRank = rank;
                }
            }
            return best;
        }

        private static bool WasSeparated(Entry first, Entry second, int axis)
        {
            float previousOverlap = Math.Min(first.PreviousBounds.max[axis], second.PreviousBounds.max[axis])
                - Math.Max(first.PreviousBounds.min[axis], second.PreviousBounds.min[axis]);
            return previousOverlap <= Physics.defaultContactOffset;
        }

        private static void Push(Rigidbody body, Vector3 offset, List<Entry> bodyEntries)
        {
            body.transform.position += offset;
            foreach (Entry entry in bodyEntries)
            {
                if (ReferenceEquals(entry.Body, body))
                {
                    Bounds moved = entry.Bounds;
                    moved.center += offset;
                    entry.Bounds = moved;
                }
            }
        }

        /// <summary>Removes the part of the body's velocity that goes into the surface whose outward normal is given.</summary>
        private static void StopInto(Rigidbody body, Vector3 normal)
        {
            Vector3 velocity = body.velocity;
            float into = Vector3.Dot(velocity, normal);
            if (into < 0f)
            {
                body.velocity = velocity - normal * into;
            }
        }

        private static void DispatchMessages(Dictionary<PairKey, Contact> previous, Dictionary<PairKey, Contact> current)
        {
            List<Action> exits = new List<Action>();
            List<Action> enters = new List<Action>();
            List<Action> stays = new List<Action>();
            foreach (KeyValuePair<PairKey, Contact> pair in previous)
            {
                bool goesOn = current.TryGetValue(pair.Key, out Contact now) && now.IsTrigger == pair.Value.IsTrigger;
                if (!goesOn)
                {
                    Contact ended = pair.Value;
                    exits.Add(() => SendExit(ended));
                }
            }
            foreach (KeyValuePair<PairKey, Contact> pair in current)
            {
                Contact contact = pair.Value;
                bool wasThere = previous.TryGetValue(pair.Key, out Contact before) && before.IsTrigger == contact.IsTrigger;
                if (wasThere)
                {
                    stays.Add(() => Send(contact, contact.IsTrigger ? "OnTriggerStay" : "OnCollisionStay", true));
                }
                else
                {
                    enters.Add(() => Send(contact, contact.IsTrigger ? "OnTriggerEnter" : "OnCollisionEnter", true));
                }
            }
            foreach (Action message in exits)
            {
                message();
            }
            foreach (Action message in enters)
            {
                message();
            }
            foreach (Action message in stays)
            {
                message();
            }
        }

        /// <summary>
        /// A contact that ended. Nothing is sent when a side was destroyed; a trigger says nothing
        /// either when a side was disabled or deactivated (as in Unity); a collision tells the sides
        /// still active.
        /// </summary>
        private static void SendExit(Contact contact)
        {
            if (contact.FirstCollider == null || contact.SecondCollider == null)
            {
                return;
            }
            if (contact.IsTrigger && (!IsValid(contact.FirstCollider) || !IsValid(contact.SecondCollider)))
            {
                return;
            }
            Send(contact, contact.IsTrigger ? "OnTriggerExit" : "OnCollisionExit", false);
        }

        private static bool IsValid(Collider collider) => collider != null && collider.enabled && IsLive(collider.gameObject);

        private static void Send(Contact contact, string message, bool withContacts)
        {
            SendToSide(contact.FirstCollider, contact.FirstBody, message,
                contact.IsTrigger ? contact.SecondCollider : (object)MakeCollision(contact, true, withContacts));
            SendToSide(contact.SecondCollider, contact.SecondBody, message,
                contact.IsTrigger ? contact.FirstCollider : (object)MakeCollision(contact, false, withContacts));
        }

        private static Collision MakeCollision(Contact contact, bool forFirst, bool withContacts)
        {
            Collider other = forFirst ? contact.SecondCollider : contact.FirstCollider;
            Rigidbody otherBody = forFirst ? contact.SecondBody : contact.FirstBody;
            // In this stub, an enter or stay collision carries a single contact built from the
            // pair's box normal alone. Unity reports the actual contact points of the shapes.
            ContactPoint[] points = withContacts
                ? new[] { new ContactPoint(forFirst ? contact.Normal : Opposite(contact.Normal)) }
                : Array.Empty<ContactPoint>();
            return new Collision(other, otherBody, points);
        }

        /// <summary>The reversed direction, without negative zeros (0 - 0 is +0).</summary>
        private static Vector3 Opposite(Vector3 direction) => new Vector3(0f - direction.x, 0f - direction.y, 0f - direction.z);

        /// <summary>The message goes to the collider's object and, when different, to its Rigidbody's object.</summary>
        private static void SendToSide(Collider collider, Rigidbody body, string message, object argument)
        {
            if (collider == null)
            {
                return;
            }
            GameObject colliderObject = collider.gameObject;
            if (IsLive(colliderObject))
            {
                colliderObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
            if (body != null && !ReferenceEquals(body.gameObject, colliderObject) && IsLive(body.gameObject))
            {
                body.gameObject.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
            }
        }

        private sealed class Entry
        {
            internal Collider Collider;
            internal Rigidbody Body;
            internal Bounds Bounds;
            internal Bounds PreviousBounds;
        }

        private sealed class Contact
        {
            internal readonly Collider FirstCollider;
            internal readonly Rigidbody FirstBody;
            internal readonly Collider SecondCollider;
            internal readonly Rigidbody SecondBody;
            internal readonly bool IsTrigger;

            /// <summary>Points out of the second collider toward the first.</summary>
            internal readonly Vector3 Normal;

            internal Contact(Entry first, Entry second, bool isTrigger, Vector3 normal)
            {
                FirstCollider = first.Collider;
                FirstBody = first.Body;
                SecondCollider = second.Collider;
                SecondBody = second.Body;
                IsTrigger = isTrigger;
                Normal = normal;
            }
        }

        /// <summary>An unordered pair of colliders compared by reference.</summary>
        private readonly struct PairKey : IEquatable<PairKey>
        {
            private readonly Collider first;
            private readonly Collider second;

            internal PairKey(Collider first, Collider second)
            {
                if (RuntimeHelpers.GetHashCode(first) <= RuntimeHelpers.GetHashCode(second))
                {
                    this.first = first;
                    this.second = second;
                }
                else
                {
                    this.first = second;
                    this.second = first;
                }
            }

            public bool Equals(PairKey other) =>
                (ReferenceEquals(first, other.first) && ReferenceEquals(second, other.second))
                || (ReferenceEquals(first, other.second) && ReferenceEquals(second, other.first));

            public override bool Equals(object obj) => obj is PairKey other && Equals(other);

            public override int GetHashCode() => RuntimeHelpers.GetHashCode(first) ^ RuntimeHelpers.GetHashCode(second);
        }
    }
}
