/*
 * The first Player contact plays a sound at the player and switches the mesh to the on material;
 * leaving, or disabling the component, switches it back to off. isPlayed is never reset, so later
 * contacts neither replay the sound nor relight the mesh.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Microwave : MonoBehaviour
{
    [SerializeField]
    MeshRenderer microwaveMesh;

    [SerializeField]
    Material microwaveOffMat;
    [SerializeField]
    Material microwaveOnMat;

    bool isPlayed;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && !isPlayed)
        {
            isPlayed = true;
            MasterAudio.PlaySound3DAtTransformAndForget("Microwave", collision.gameObject.transform);

            microwaveMesh.sharedMaterial = microwaveOnMat;
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            microwaveMesh.sharedMaterial = microwaveOffMat;
        }
    }
    void OnDisable()
    {
        microwaveMesh.sharedMaterial = microwaveOffMat;
    }
}
