/*
 * On the first player hit, shows the washing insert and plays a washing sound placed at the
 * machine. isPlayed keeps later hits from repeating this.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using NSGameData;

public class WashingMachine : MonoBehaviour
{
    [SerializeField] GameObject washingInsert;

    bool isPlayed;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && !isPlayed)
        {
            washingInsert.SetActive(true);
            MasterAudio.PlaySound3DAtTransformAndForget("washing", gameObject.transform);
            isPlayed = true;
        }
    }

    void OnDestroy()
    {
        MasterAudio.StopAllOfSound("washing");
    }

    void OnBecameInvisible()
    {
        // Stops only the sounds attached to this transform, while OnDestroy stops the whole
        // washing group.
        MasterAudio.StopAllSoundsOfTransform(gameObject.transform);
    }
}
