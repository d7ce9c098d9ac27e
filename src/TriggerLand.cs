/*
 * Plays this object's particle system, and vibrates the device when vibration is on, whenever
 * anything other than the player enters its trigger.
 */
using UnityEngine;

public class TriggerLand : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            GetComponent<ParticleSystem>().Play();
            
            if (NSGameData.GameData.Instance.VibroEnabled)
                Handheld.Vibrate();
        }
    }
}
