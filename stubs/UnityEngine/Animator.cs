// Stand-in for the Unity engine: Animator, its parameters and the last trigger set (no clips are played).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Every name given to StringToHash, by hash, so the last trigger can be told by name.</summary>
        private static readonly Dictionary<int, string> HashNames = new Dictionary<int, string>();

        [SerializeField] private float m_Speed = 1f;

        [NonSerialized] private HashSet<int> triggers;
        [NonSerialized] private Dictionary<int, bool> bools;
        [NonSerialized] private Dictionary<int, float> floats;
        [NonSerialized] private Dictionary<int, int> integers;
        [NonSerialized] private int lastTriggerHash;
        [NonSerialized] private int lastPlayedStateHash;
        [NonSerialized] private float playbackTime;

        public float speed
        {
            get => m_Speed;
            set => m_Speed = value;
        }

        /// <summary>The name (or hash as text) of the last trigger set; null before any.</summary>
        internal string LastTrigger => lastTriggerHash == 0 ? null : NameOf(lastTriggerHash);

        /// <summary>The name (or hash as text) of the last state given to Play; null before any.</summary>
        internal string LastPlayedState => lastPlayedStateHash == 0 ? null : NameOf(lastPlayedStateHash);

        /// <summary>Seconds advanced by Update since the last Play.</summary>
        internal float PlaybackTime => playbackTime;

        internal bool IsTriggerSet(string name) => triggers != null && triggers.Contains(StringToHash(name));

        /// <summary>Unity's parameter hash: the CRC-32 of the UTF-8 name.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte value in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= value;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            int hash = (int)~crc;
            HashNames[hash] = name ?? string.Empty;
            return hash;
        }

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id)
        {
            Triggers().Add(id);
            lastTriggerHash = id;
        }

        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));

        public void ResetTrigger(int id) => Triggers().Remove(id);

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        public void SetBool(int id, bool value) => Bools()[id] = value;

        public bool GetBool(string name) => GetBool(StringToHash(name));

        public bool GetBool(int id) => bools != null && bools.TryGetValue(id, out bool value) && value;

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

        public void SetFloat(int id, float value) => Floats()[id] = value;

        public float GetFloat(string name) => GetFloat(StringToHash(name));

        public float GetFloat(int id) => floats != null && floats.TryGetValue(id, out float value) ? value : 0f;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);

        public void SetInteger(int id, int value) => Integers()[id] = value;

        public int GetInteger(string name) => GetInteger(StringToHash(name));

        public int GetInteger(int id) => integers != null && integers.TryGetValue(id, out int value) ? value : 0;

        public void Play(string stateName) => Play(StringToHash(stateName));

        public void Play(int stateNameHash)
        {
            lastPlayedStateHash = stateNameHash;
            playbackTime = 0f;
        }

        public void Play(string stateName, int layer) => Play(stateName);

        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName);

        /// <summary>Advances the playback clock by deltaTime times speed.</summary>
        public void Update(float deltaTime)
        {
            playbackTime += deltaTime * m_Speed;
        }

        public void Rebind()
        {
            triggers = null;
            bools = null;
            floats = null;
            integers = null;
            playbackTime = 0f;
        }

        private static string NameOf(int id) => HashNames.TryGetValue(id, out string name) ? name : id.ToString();

        private HashSet<int> Triggers() => triggers ?? (triggers = new HashSet<int>());

        private Dictionary<int, bool> Bools() => bools ?? (bools = new Dictionary<int, bool>());

        private Dictionary<int, float> Floats() => floats ?? (floats = new Dictionary<int, float>());

        private Dictionary<int, int> Integers() => integers ?? (integers = new Dictionary<int, int>());
    }
}
