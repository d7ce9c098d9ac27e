/*
 * Plays a named MasterAudio sound whenever an object carrying the configured tag collides with
 * this one. An empty sound name disables it, and an option picks a random pitch.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundOnCollideWithTag : MonoBehaviour
{
    [SerializeField] 
    private string soundOnCollide;
    [SerializeField]
    private string tag;
    [SerializeField]
    private bool randomPitch;

    void OnCollisionEnter( Collision collision)
    {
        if (collision.gameObject.CompareTag(tag) 
            && !string.IsNullOrEmpty(soundOnCollide))
        {
            if (randomPitch)
            {
                // Range with float bounds includes both ends, so the pitch can be anything from
                // 0.8 to 1.2, for example 1.07.
                float randomPitch = UnityEngine.Random.Range(0.8f, 1.2f);
                MasterAudio.PlaySoundAndForget(soundOnCollide, 1.0f, randomPitch, 0.0f, null);
            }
            else
                MasterAudio.PlaySoundAndForget(soundOnCollide);
        }
    }
}
