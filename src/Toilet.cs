/*
 * Plays the toilet sound every time the player collides with this object.
 */
using UnityEngine;

public class Toilet : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            SFX.Toilet();
        }
    }
}
