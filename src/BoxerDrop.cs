/*
 * Keeps the body kinematic from Start until the Player first touches it, then hands it to physics
 * so it falls; the collided flag makes the drop sound play only on that first contact.
 */
using UnityEngine;

public class BoxerDrop : MonoBehaviour
{
    Rigidbody rigidbody;

    bool collided;

    void Start()
    {
        rigidbody = gameObject.GetComponent<Rigidbody>();
        rigidbody.isKinematic = true;

        collided = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && rigidbody.isKinematic)
        {
            rigidbody.isKinematic = false;
        }

        if (!collided && collision.gameObject.CompareTag("Player"))
        {
            SFX.SandDrop();
            collided = true;
        }
    }
}
