// Stand-in for Unity Remote Config (Unity.RemoteConfig): ConfigManager and its answers, the remote service replaced by a local JSON file named by REMOTE_CONFIG_FILE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Unity.RemoteConfig
{
    public enum ConfigRequestStatus
    {
        Failed,
        Success
    }

    /// <summary>
    /// The outcome of a fetch, given to FetchCompleted.
    /// </summary>
    public struct ConfigResponse
    {
        public ConfigRequestStatus status;
    }

    /// <summary>
    /// Fetches the settings. The remote service is a JSON object of keys and values in the file
    /// named by the REMOTE_CONFIG_FILE setting: FetchConfigs reads it, and on the next frame
    /// FetchCompleted gets Success with appConfig serving those values, or Failed when no file is
    /// set or it cannot be read or parsed (appConfig then keeps what it had). A world reset forgets
    /// handlers and values.
    /// </summary>
    public static class ConfigManager
    {
        private const string FileSetting = "REMOTE_CONFIG_FILE";

        private static bool hooked;
        private static bool fetchPending;
        private static ConfigResponse pendingResponse;
        private static RuntimeConfig pendingConfig;
        private static string pendingDetail;

        public static event Action<ConfigResponse> FetchCompleted;

        /// <summary>
        /// The values of the last successful fetch (empty before one).
        /// </summary>
        public static RuntimeConfig appConfig { get; private set; } = new RuntimeConfig(null);

        /// <summary>
        /// Picks the service's environment; the file is the only one, so nothing changes.
        /// </summary>
        public static void SetEnvironmentID(string environmentID)
        {
        }

        /// <summary>
        /// Starts a fetch; the attributes would target rules on the service and are not used by the
        /// file. The answer comes on the next frame.
        /// </summary>
        public static void FetchConfigs<TUserAttributes, TAppAttributes>(TUserAttributes userAttributes, TAppAttributes appAttributes)
            where TUserAttributes : struct
            where TAppAttributes : struct
        {
            Hook();

            string path = Environment.GetEnvironmentVariable(FileSetting);
            if (string.IsNullOrWhiteSpace(path))
            {
                Prepare(null, "no " + FileSetting + " set");
                return;
            }

            string json;
            try
            {
                json = File.ReadAllText(path);
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException || exception is ArgumentException || exception is NotSupportedException)
            {
                Prepare(null, "cannot read " + path + ": " + exception.Message);
                return;
            }

            Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    if (document.RootElement.ValueKind != JsonValueKind.Object)
                    {
                        Prepare(null, path + " is not a JSON object of keys and values");
                        return;
                    }
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    {
                        values[property.Name] = property.Value.Clone();
                    }
                }
            }
            catch (JsonException exception)
            {
                Prepare(null, "cannot parse " + path + ": " + exception.Message);
                return;
            }

            Prepare(new RuntimeConfig(values), values.Count + " keys from " + path);
        }

        private static void Prepare(RuntimeConfig config, string detail)
        {
            pendingConfig = config;
            pendingResponse = new ConfigResponse
            {
                status = config != null ? ConfigRequestStatus.Success : ConfigRequestStatus.Failed
            };
            fetchPending = true;
            pendingDetail = detail;
        }

        private static void Hook()
        {
            if (hooked)
            {
                return;
            }
            hooked = true;
            EngineHost.FrameTick += Deliver;
            EngineHost.WorldReset += Reset;
        }

        private static void Deliver()
        {
            if (!fetchPending)
            {
                return;
            }
            fetchPending = false;
            if (pendingConfig != null)
            {
                appConfig = pendingConfig;
            }
            pendingConfig = null;
            Debug.Log("[RemoteConfig] fetch " + pendingResponse.status + ": " + pendingDetail);

            Action<ConfigResponse> handlers = FetchCompleted;
            if (handlers != null)
            {
                handlers(pendingResponse);
            }
        }

        private static void Reset()
        {
            FetchCompleted = null;
            fetchPending = false;
            pendingConfig = null;
            appConfig = new RuntimeConfig(null);
        }
    }

    /// <summary>
    /// Fetched settings. Each Get answers the default given when the key is missing or its value is
    /// of another type.
    /// </summary>
    public class RuntimeConfig
    {
        private readonly Dictionary<string, JsonElement> values;

        internal RuntimeConfig(Dictionary<string, JsonElement> values)
        {
            this.values = values ?? new Dictionary<string, JsonElement>();
        }

        public string GetString(string key, string defaultValue)
        {
            if (values.TryGetValue(key, out JsonElement value) && value.ValueKind == JsonValueKind.String)
            {
                return value.GetString();
            }
            return defaultValue;
        }

        public int GetInt(string key, int defaultValue)
        {
            if (values.TryGetValue(key, out JsonElement value) && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out int number))
            {
                return number;
            }
            return defaultValue;
        }

        public float GetFloat(string key, float defaultValue)
        {
            if (values.TryGetValue(key, out JsonElement value) && value.ValueKind == JsonValueKind.Number && value.TryGetDouble(out double number))
            {
                return (float)number;
            }
            return defaultValue;
        }

        public bool GetBool(string key, bool defaultValue)
        {
            if (values.TryGetValue(key, out JsonElement value) && (value.ValueKind == JsonValueKind.True || value.ValueKind == JsonValueKind.False))
            {
                return value.GetBoolean();
            }
            return defaultValue;
        }
    }
}
