/*
 * The first time the Player enters the trigger, makes both toasts physics bodies and launches them
 * upward with a slight spin, then moves them to the Default layer once both are falling. OnDisable
 * makes them kinematic again on the IgnoreCollision layer, but fired is never reset.
 */
using UnityEngine;
using System.Collections;

public class Toaster : MonoBehaviour
{
    [SerializeField]
    Rigidbody firstToast;
    [SerializeField]
    Rigidbody secondToast;
    bool fired = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !fired)
        {
            StartCoroutine(FryBread());
            SFX.Toaster();
            fired = true;
        }
    }

    IEnumerator FryBread()
    {
        firstToast.isKinematic = false;
        secondToast.isKinematic = false;

        firstToast.AddForce(new Vector3(0f, 5f, 0f), ForceMode.Impulse);
        secondToast.AddForce(new Vector3(0f, 5f, 0f), ForceMode.Impulse);
        firstToast.AddTorque(new Vector3(-0.01f, 0f, 0f), ForceMode.Impulse);
        secondToast.AddTorque(new Vector3(-0.01f, 0f, 0f), ForceMode.Impulse);
        
        // Waiting until both y velocities are negative keeps the toasts off the Default layer
        // while they climb.
        yield return new WaitUntil(() => firstToast.velocity.y < 0 && secondToast.velocity.y < 0);

        firstToast.gameObject.layer = LayerMask.NameToLayer("Default");
        secondToast.gameObject.layer = LayerMask.NameToLayer("Default");
    }

    void OnDisable()
    {
        firstToast.isKinematic = true;
        secondToast.isKinematic = true;

        firstToast.gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");
        secondToast.gameObject.layer = LayerMask.NameToLayer("IgnoreCollision");
    }
}
