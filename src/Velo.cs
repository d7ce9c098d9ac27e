/*
 * Once any collider enters the trigger, spins the pedals at 360 degrees per second about the local
 * z axis and plays the Treadmill sound on first contact only. The sound stops when the object is
 * destroyed or becomes invisible to every camera.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Velo : MonoBehaviour
{
    [SerializeField] private GameObject pedals;
    private Vector3 rotation = new Vector3(0, 0, -360);
    private bool touched = false;

    private void Update()
    {
        if (touched)
        {
            this.pedals.transform.Rotate(rotation * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!touched)
        {
            MasterAudio.PlaySound3DAtTransformAndForget("Treadmill", this.transform);
        }

        touched = true;
    }

    private void OnDestroy()
    {
        MasterAudio.StopAllOfSound("Treadmill");
    }

    private void OnBecameInvisible()
    {
        MasterAudio.StopAllSoundsOfTransform(transform);
    }
}
