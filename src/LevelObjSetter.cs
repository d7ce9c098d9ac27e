/*
 * Restores a level object each time it is disabled. It resets the local position and rotation
 * captured in Awake and can zero the rigidbody velocity, so a reused object starts from its
 * authored state.
 */
using UnityEngine;

public class LevelObjSetter : MonoBehaviour
{
    [SerializeField] private bool resetPosition;
    [SerializeField] private bool resetRotation;
    [SerializeField] private bool resetRigidbody;

    [SerializeField] private Rigidbody thisRigidbody;

    private Vector3 initialPosition;
    private Quaternion initialRotation;

    private void Awake()
    {
        initialPosition = transform.localPosition;
        initialRotation = transform.localRotation;
    }

    private void OnDisable()
    {
        if (resetPosition)
        {
            transform.localPosition = initialPosition;
        }

        if (resetRotation)
        {
            transform.localRotation = initialRotation;
        }

        if (resetRigidbody && null != thisRigidbody)
        {
            // Vector2.zero converts implicitly to a zero Vector3.
            thisRigidbody.velocity = Vector2.zero;
        }
    }
}
