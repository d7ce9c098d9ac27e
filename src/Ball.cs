/*
 * On Player contact, resets the player's jumps, calls Punch on the shared player manager, nudges
 * this ball left and plays a sound.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            PlayerBottleManager.Instance.ResetPlayerJumps();
            PlayerBottleManager.Instance.Punch();
            gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 3.0f, ForceMode.Force);
            SFX.Ball();
        }
    }
}
