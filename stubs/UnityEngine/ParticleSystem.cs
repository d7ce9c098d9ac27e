// Stand-in for the Unity engine: ParticleSystem, its play state (nothing is drawn, so nothing is emitted).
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

        public bool playOnAwake
        {
            get => m_PlayOnAwake;
            set => m_PlayOnAwake = value;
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

        public void Emit(int count)
        {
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
