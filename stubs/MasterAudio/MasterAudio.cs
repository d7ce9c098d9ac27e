// Stand-in for Master Audio (DarkTonic.MasterAudio): the MasterAudio component and its static play, stop and mute calls, without an audio device.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>
    /// The scene's sound manager. There is no audio device: it keeps the list of sounds playing
    /// (sound group and, for 3D sounds, the transform it plays at) and whether everything is muted,
    /// and logs each play, stop and mute. With no live instance the static calls do nothing.
    /// </summary>
    public class MasterAudio : MonoBehaviour
    {
        private sealed class PlayingSound
        {
            internal string GroupName;
            internal Transform SourceTransform;
        }

        private static MasterAudio instance;

        [System.NonSerialized] private readonly List<PlayingSound> playing = new List<PlayingSound>();
        [System.NonSerialized] private bool mixerMuted;

        /// <summary>
        /// The live MasterAudio of the scene, or null.
        /// </summary>
        public static MasterAudio Instance
        {
            get { return instance != null ? instance : null; }
        }

        /// <summary>
        /// True between MuteEverything and UnmuteEverything.
        /// </summary>
        public static bool MixerMuted
        {
            get { return Instance != null && Instance.mixerMuted; }
        }

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }

        /// <summary>
        /// Plays a sound of the group once.
        /// </summary>
        public static void PlaySoundAndForget(string soundGroupName, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        {
            MasterAudio live = Instance;
            if (live != null && !string.IsNullOrEmpty(soundGroupName))
            {
                live.Play(soundGroupName, null);
            }
        }

        /// <summary>
        /// Plays a sound of the group once at the transform's position.
        /// </summary>
        public static void PlaySound3DAtTransformAndForget(string soundGroupName, Transform sourceTrans)
        {
            MasterAudio live = Instance;
            if (live != null && !string.IsNullOrEmpty(soundGroupName))
            {
                live.Play(soundGroupName, sourceTrans);
            }
        }

        /// <summary>
        /// Stops every playing sound of the group.
        /// </summary>
        public static void StopAllOfSound(string soundGroupName)
        {
            MasterAudio live = Instance;
            if (live == null)
            {
                return;
            }
            int stopped = live.playing.RemoveAll(sound => sound.GroupName == soundGroupName);
            Debug.Log("[MasterAudio] stop " + soundGroupName + (stopped > 0 ? "" : " (not playing)"));
        }

        /// <summary>
        /// Stops every sound playing at the transform.
        /// </summary>
        public static void StopAllSoundsOfTransform(Transform sourceTrans)
        {
            MasterAudio live = Instance;
            if (live == null || ReferenceEquals(sourceTrans, null))
            {
                return;
            }
            List<string> stoppedGroups = new List<string>();
            live.playing.RemoveAll(sound =>
            {
                if (!ReferenceEquals(sound.SourceTransform, sourceTrans))
                {
                    return false;
                }
                stoppedGroups.Add(sound.GroupName);
                return true;
            });
            if (stoppedGroups.Count > 0)
            {
                Debug.Log("[MasterAudio] stop " + string.Join(", ", stoppedGroups) + " at " + sourceTrans.name);
            }
        }

        public static void MuteEverything()
        {
            MasterAudio live = Instance;
            if (live == null)
            {
                return;
            }
            live.mixerMuted = true;
            Debug.Log("[MasterAudio] mute everything");
        }

        public static void UnmuteEverything()
        {
            MasterAudio live = Instance;
            if (live == null)
            {
                return;
            }
            live.mixerMuted = false;
            Debug.Log("[MasterAudio] unmute everything");
        }

        private void Play(string soundGroupName, Transform sourceTransform)
        {
            // A sound that plays "and forget" has no handle; without clip lengths it counts as
            // playing until stopped. Replaying the same group at the same place keeps one entry.
            playing.RemoveAll(sound => !ReferenceEquals(sound.SourceTransform, null) && sound.SourceTransform == null);
            if (!playing.Exists(sound => sound.GroupName == soundGroupName && ReferenceEquals(sound.SourceTransform, sourceTransform)))
            {
                playing.Add(new PlayingSound { GroupName = soundGroupName, SourceTransform = sourceTransform });
            }

            string place = ReferenceEquals(sourceTransform, null) ? "" : " at " + sourceTransform.name;
            Debug.Log("[MasterAudio] play " + soundGroupName + place + (mixerMuted ? " (muted)" : ""));
        }
    }
}
