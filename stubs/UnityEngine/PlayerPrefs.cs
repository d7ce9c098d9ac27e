// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written as PlayerPrefs.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Read from the file on first use; written on Save, on application pause, on quit and at a new
    /// world (EngineHost), after which it is read again on next use.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        private static PlayerPrefsStore store;

        private static PlayerPrefsStore Current => store ??= Load();

        public static string GetString(string key, string defaultValue)
        {
            return Current.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            RemoveKey(key);
            Current.Strings[key] = value ?? string.Empty;
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            return Current.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            RemoveKey(key);
            Current.Ints[key] = value;
        }

        /// <summary>Writes the keys to the file (nothing to do if they were never read).</summary>
        public static void Save()
        {
            if (store == null)
            {
                return;
            }
            try
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(store, jsonOptions));
            }
            catch (Exception exception)
            {
                Debug.LogError("PlayerPrefs could not be written: " + exception.Message);
            }
        }

        /// <summary>Forgets the keys in memory; the next use reads the file again.</summary>
        internal static void Forget()
        {
            store = null;
        }

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        private static void RemoveKey(string key)
        {
            Current.Strings.Remove(key);
            Current.Ints.Remove(key);
            Current.Floats.Remove(key);
        }

        private static PlayerPrefsStore Load()
        {
            string path = FilePath;
            if (!File.Exists(path))
            {
                return new PlayerPrefsStore();
            }
            try
            {
                PlayerPrefsStore loaded = JsonSerializer.Deserialize<PlayerPrefsStore>(File.ReadAllText(path), jsonOptions) ?? new PlayerPrefsStore();
                loaded.Strings ??= new Dictionary<string, string>();
                loaded.Ints ??= new Dictionary<string, int>();
                loaded.Floats ??= new Dictionary<string, float>();
                return loaded;
            }
            catch (Exception exception)
            {
                Debug.LogWarning("PlayerPrefs could not be read, starting empty: " + exception.Message);
                return new PlayerPrefsStore();
            }
        }
    }

    /// <summary>The PlayerPrefs file: one table per value type.</summary>
    internal sealed class PlayerPrefsStore
    {
        public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();

        public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();

        public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
    }
}
