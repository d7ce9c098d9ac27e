/*
 * Keeps MasterAudio's global mute in step with the sound setting in GameData. It applies the
 * setting at Start and again whenever GameData raises OnSoundStateChanged.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using NSGameData;

public class Silencer : MonoBehaviour
{
    void Awake()
    {
        // Subscribes in Awake and unsubscribes in OnDestroy, since GameData outlives the scene.
        GameData.Instance.OnSoundStateChanged += UpdateSound;
        Debug.Log("[Silencer::GameData.Instance.OnSoundStateChanged]");
    }

    void OnDestroy()
    {
        GameData.Instance.OnSoundStateChanged -= UpdateSound;
    }

    void Start()
    {
        UpdateSound();
    }

    /// <summary>
    /// Reads the current setting on every call rather than caching it, so calling it directly is
    /// also valid.
    /// </summary>
    public void UpdateSound()
    {
        if (GameData.Instance.SoundEnabled)
        {
            Debug.Log("[Silencer: MasterAudio.UnmuteEverything()");
            MasterAudio.UnmuteEverything();
        }
        else
        {
            Debug.Log("[Silencer: MasterAudio.MuteEverything()");
            MasterAudio.MuteEverything();
        }
    }
}
