// Stand-in for the Unity engine: ParticleSystem, its play state and particle count (nothing is drawn).
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Looping = true;
        [SerializeField] private float m_Duration = 5f;

        /// <summary>Whether Play or Stop was called; before that the system plays when playOnAwake is set.</summary>
        [NonSerialized] private bool controlled;
        [NonSerialized] private bool playing;
        [NonSerialized] private float playStartTime;
        [NonSerialized] private int emitted;

        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
        }

        public bool loop
        {
            get => m_Looping;
            set => m_Looping = value;
        }

        public float duration
        {
            get => m_Duration;
            set => m_Duration = value;
        }

        /// <summary>Playing and on an active scene object; a non-looping system stops after its duration.</summary>
        public bool isPlaying
        {
            get
            {
                GameObject owner = gameObject;
                if (owner == null || !owner.IsInScene || !owner.activeInHierarchy)
                {
                    return false;
                }
                bool wanted = controlled ? playing : m_PlayOnAwake;
                if (!wanted)
                {
                    return false;
                }
                return m_Looping || !controlled || Time.time - playStartTime < m_Duration;
            }
        }

        public bool isStopped => !isPlaying;

        public bool isEmitting => isPlaying;

        /// <summary>The particles emitted by Emit since the last Clear.</summary>
        public int particleCount => emitted;

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            controlled = true;
            playing = true;
            playStartTime = Time.time;
            if (withChildren)
            {
                ForEachChildSystem(system => system.Play(false));
            }
        }

        public void Stop() => Stop(true);

        public void Stop(bool withChildren)
        {
            controlled = true;
            playing = false;
            if (withChildren)
            {
                ForEachChildSystem(system => system.Stop(false));
            }
        }

        public void Pause() => Stop(true);

        public void Clear() => Clear(true);

        public void Clear(bool withChildren)
        {
            emitted = 0;
            if (withChildren)
            {
                ForEachChildSystem(system => system.Clear(false));
            }
        }

        public void Emit(int count)
        {
            if (count > 0)
            {
                emitted += count;
            }
        }

        private void ForEachChildSystem(Action<ParticleSystem> action)
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                if (!ReferenceEquals(system, this))
                {
                    action(system);
                }
            }
        }
    }
}
