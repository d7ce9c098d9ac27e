/*
 * Plays an inspector-named sound when the player touches this object, through collisions or
 * triggers as isTrigger selects. atTransform picks a 3D sound placed at this object over a plain
 * one, and an empty name plays nothing. The group is stopped when the object is destroyed or
 * leaves every camera's view.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public class Sound : MonoBehaviour
{
    [SerializeField] string soundOnCollide;
    [SerializeField] bool atTransform;
    [SerializeField] bool isTrigger;

    void OnCollisionEnter(Collision collision)
    {
        if (!isTrigger && collision.gameObject.CompareTag("Player") && !string.IsNullOrEmpty(soundOnCollide))
        {
            if (atTransform)
            {
                MasterAudio.PlaySound3DAtTransformAndForget(soundOnCollide, transform);
            }
            else
            {
                MasterAudio.PlaySoundAndForget(soundOnCollide);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isTrigger && other.CompareTag("Player") && !string.IsNullOrEmpty(soundOnCollide))
        {
            if (atTransform)
            {
                MasterAudio.PlaySound3DAtTransformAndForget(soundOnCollide, transform);
            }
            else
            {
                MasterAudio.PlaySoundAndForget(soundOnCollide);
            }
        }
    }

    void OnDestroy()
    {
        // Stops every playing instance of the group, including ones started by other objects.
        MasterAudio.StopAllOfSound(soundOnCollide);
    }

    void OnBecameInvisible()
    {
        MasterAudio.StopAllOfSound(soundOnCollide);
    }
}
