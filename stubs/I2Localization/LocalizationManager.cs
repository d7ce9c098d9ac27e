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
        /// The term's text in the current language (the first language's text when that one is
        /// empty); null for an unknown term, as I2 answers.
        /// </summary>
        public static string GetTermTranslation(string Term)
        {
            EnsureLoaded();
            if (string.IsNullOrEmpty(Term) || !terms.TryGetValue(Term, out string[] translations))
            {
                return null;
            }

            if (currentLanguageIndex < translations.Length && !string.IsNullOrEmpty(translations[currentLanguageIndex]))
            {
                return translations[currentLanguageIndex];
            }
            return translations.Length > 0 ? translations[0] : null;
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

            string wanted = WantedLanguageCode();
            List<string> languages = new List<string>();
            terms.Clear();

            TextAsset source = Resources.Load<TextAsset>(SourceName);
            if (source == null)
            {
                Debug.LogError("[I2Loc] language source Resources/" + SourceName + " not found");
            }
            else
            {
                try
                {
                    Read(source.text, languages);
                }
                catch (Exception exception) when (exception is JsonException || exception is InvalidOperationException || exception is FormatException)
                {
                    Debug.LogError("[I2Loc] language source " + SourceName + " could not be read: " + exception.Message);
                    languages.Clear();
                    terms.Clear();
                }
            }

            currentLanguageIndex = FindLanguage(languages, wanted);
            if (currentLanguageIndex < 0)
            {
                currentLanguageIndex = 0;
                currentLanguageCode = languages.Count > 0 ? languages[0] : wanted;
            }
            else
            {
                currentLanguageCode = languages[currentLanguageIndex];
            }
        }

        private static void Read(string json, List<string> languages)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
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
                        texts.Add(text.ValueKind == JsonValueKind.String ? text.GetString() : null);
                    }
                    terms[term.Name] = texts.ToArray();
                }
            }
        }

        /// <summary>
        /// The language asked for: the setting, else the system UI language; an unknown or empty
        /// one ("iv" is the invariant culture's) is English.
        /// </summary>
        private static string WantedLanguageCode()
        {
            string code = Environment.GetEnvironmentVariable(LanguageSetting);
            if (string.IsNullOrWhiteSpace(code))
            {
                code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            }
            code = (code ?? "").Trim();
            if (code.Length == 0 || code == "iv")
            {
                code = "en";
            }
            return code;
        }

        /// <summary>
        /// Index of the language with that code, matching "ru-RU" to "ru" too; -1 when absent.
        /// </summary>
        private static int FindLanguage(List<string> languages, string code)
        {
            int exact = languages.FindIndex(language => string.Equals(language, code, StringComparison.OrdinalIgnoreCase));
            if (exact >= 0)
            {
                return exact;
            }
            string baseCode = code.Split('-', '_')[0];
            return languages.FindIndex(language => string.Equals(language.Split('-', '_')[0], baseCode, StringComparison.OrdinalIgnoreCase));
        }

        private static void Forget()
        {
            loaded = false;
            terms.Clear();
        }
    }
}
