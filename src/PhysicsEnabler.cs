/*
 * Freezes the level's moving bodies until this object is seen by a camera. Awake finds the
 * enclosing LevelDef and counts its non-kinematic child Rigidbodies. It then makes those bodies
 * kinematic and keeps them in rbs, and OnBecameVisible makes them non-kinematic again. Bodies that
 * were already kinematic are never released.
 */
using UnityEngine;

public class PhysicsEnabler : MonoBehaviour
{
    [SerializeField] Rigidbody[] rigidbodies;
    [SerializeField] Rigidbody[] rbs;
    [SerializeField] LevelDef levelDef;

    private void Awake()
    {
        levelDef = gameObject.transform.GetComponentInParent<LevelDef>();

        rigidbodies = levelDef.gameObject.GetComponentsInChildren<Rigidbody>();

        int notKinematic = 0;

        for (int i = 0; i < rigidbodies.Length; i++)
            if (!rigidbodies[i].isKinematic)
                notKinematic++;

        rbs = new Rigidbody[notKinematic];

        notKinematic = 0;

        for (int i = 0; i < rigidbodies.Length; i++)
        {
            if (!rigidbodies[i].isKinematic)
            {
                rigidbodies[i].isKinematic = true;
                rbs[notKinematic] = rigidbodies[i];
                notKinematic++;
            }
        }

        // The full list is only needed while Awake runs.
        rigidbodies = new Rigidbody[0];
    }

    private void OnBecameVisible()
    {
        for (int i = 0; i < rbs.Length; i++)
        {
            rbs[i].isKinematic = false;
        }
    }
}
