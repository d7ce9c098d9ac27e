/*
 * Plays the configured 3D sound at this object the first time it hits a collider on the Ground
 * layer; disabling the component re-arms it for the next landing.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class LandSound : MonoBehaviour
{
    [SerializeField]
    private string soundName;

    private bool collided = false;

    private void OnCollisionEnter(Collision collision)
    {
        if (!collided && LayerMask.NameToLayer("Ground") == collision.gameObject.layer)
        {
            MasterAudio.PlaySound3DAtTransformAndForget(soundName, this.transform);
            collided = true;
        }
    }

    void OnDisable()
    {
        collided = false;
    }
}
