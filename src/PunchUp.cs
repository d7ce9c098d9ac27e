/*
 * On contact with the player, calls Punch and then ResetPlayerJumps on the bottle manager, and
 * plays an optional sound named in the inspector.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class PunchUp : MonoBehaviour
{
    [SerializeField] string SoundName;

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            PlayerBottleManager.Instance.Punch();
            PlayerBottleManager.Instance.ResetPlayerJumps();

            // An empty name plays nothing.
            if (!string.IsNullOrEmpty(SoundName))
            {
                MasterAudio.PlaySoundAndForget(SoundName);
            }
        }
    }
}
