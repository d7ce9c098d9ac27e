// Stand-in for I2 Localization (I2.Loc): LocalizationManager, reading the game's language source (Resources/I2Languages.json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Translates terms from the language source, a JSON text asset "I2Languages":
    /// {"languages": ["en", "ru", ...], "terms": {"TERM": ["text in en", "text in ru", ...], ...}}.
    /// The language wanted is the GAME_LANGUAGE setting, else the system's UI language; when the
    /// source lacks it, the first language of the source is used. Read on first use and again
    /// after a world reset.
    /// </summary>
    public static class LocalizationManager
    {
        private const string SourceName = "I2Languages";
        private const string LanguageSetting = "GAME_LANGUAGE";

        private static bool loaded;
        private static bool hooked;
        private static string currentLanguageCode;
        private static int currentLanguageIndex;
        private static readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        /// <summary>
        /// Code of the language in use, e.g. "en" or "ru".
        /// </summary>
        public static string CurrentLanguageCode
        {
            get
            {
                EnsureLoaded();
                return currentLanguageCode;
            }
        }

        /// <summary>
        /// The term's text in the current language; null for an unknown term, as I2 answers.
        /// </summary>
        public static string GetTermTranslation(string Term)
        {
            EnsureLoaded();
            if (string.IsNullOrEmpty(Term) || !terms.TryGetValue(Term, out string[] translations))
            {
                return null;
            }
            return translations[currentLanguageIndex];
        }

        private static void EnsureLoaded()
        {
            if (!hooked)
            {
                hooked = true;
                EngineHost.WorldReset += Forget;
            }
            if (loaded)
            {
                return;
            }
            loaded = true;

            List<string> languages = new List<string>();
            terms.Clear();
            using (JsonDocument document = JsonDocument.Parse(Resources.Load<TextAsset>(SourceName).text))
            {
                JsonElement root = document.RootElement;
                foreach (JsonElement language in root.GetProperty("languages").EnumerateArray())
                {
                    languages.Add(language.GetString());
                }

                foreach (JsonProperty term in root.GetProperty("terms").EnumerateObject())
                {
                    List<string> texts = new List<string>();
                    foreach (JsonElement text in term.Value.EnumerateArray())
                    {
                        texts.Add(text.GetString());
                    }
                    terms[term.Name] = texts.ToArray();
                }
            }

            // The setting, else the system UI language; "ru-RU" matches "ru" too.
            string wanted = Environment.GetEnvironmentVariable(LanguageSetting);
            if (string.IsNullOrWhiteSpace(wanted))
            {
                wanted = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }
            string baseCode = wanted.Trim().Split('-', '_')[0];
            currentLanguageIndex = Math.Max(0, languages.FindIndex(language => string.Equals(language, baseCode, StringComparison.OrdinalIgnoreCase)));
            currentLanguageCode = languages[currentLanguageIndex];
        }

        private static void Forget()
        {
            loaded = false;
            terms.Clear();
        }
    }
}
