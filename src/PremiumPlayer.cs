/*
 * Plays particles only while GameData's current player matches the serialized ePlayerType,
 * rechecking on enable and on each current-player change event, and unsubscribing when disabled.
 * While matched, Update stops the particles when PlayerBottleManager.Instance.StillPlaying is
 * false and restarts them when it is true.
 */
using NSGameData;
using UnityEngine;

public class PremiumPlayer : MonoBehaviour
{
    [SerializeField]
    ParticleSystem particles;

    [SerializeField]
    EPlayerType ePlayerType;

    bool playParticle;

    void OnEnable()
    {
        // Runs once before subscribing so the particles match the current player right away, not
        // only after the next change.
        this.UpdateParticles();
        GameData.Instance.OnCurrentPlayerChanged += this.UpdateParticles;
    }

    void OnDisable()
    {
        GameData.Instance.OnCurrentPlayerChanged -= this.UpdateParticles;
    }

    void UpdateParticles()
    {
        if (GameData.Instance.CurrentPlayer == this.ePlayerType)
        {
            Debug.Log("[PremiumPlayer:  playParticle = true");
            playParticle = true;
            if (particles != null)
                particles.Play();

        }
        else
        {
            Debug.Log("[PremiumPlayer:  playParticle = false");
            playParticle = false;
            if (particles != null)
                particles.Stop();
        }
    }

    void Update()
    {
        if (!playParticle)
            return;

        if (particles == null)
            return;

        if (PlayerBottleManager.Instance.StillPlaying && !particles.isPlaying )
        {
            if (particles != null)
                particles.Play();
        }
        else if( !PlayerBottleManager.Instance.StillPlaying && particles.isPlaying)
        {
            if (particles != null)
                particles.Stop();
        }
    }
}
