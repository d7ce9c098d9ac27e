/*
 * Spins the serialized transform about Y at speed degrees per second on each physics step until
 * the Player first touches this object; it then stops spinning and lets its Rigidbody move under
 * physics.
 */
using UnityEngine;

public class FunRotator : MonoBehaviour
{
    Rigidbody rigidbody;
    [SerializeField]
    Transform transform;

    [SerializeField]
    float speed = 20;

    bool canRotate = true;

    void Start()
    {
        rigidbody = gameObject.GetComponent<Rigidbody>();
        rigidbody.isKinematic = true;

        canRotate = true;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && canRotate)
        {
            canRotate = false;
            rigidbody.isKinematic = false;
        }
    }

    void FixedUpdate()
    {
        if (!canRotate) return;

        transform.Rotate(Vector3.up, speed * Time.deltaTime);
    }
}
