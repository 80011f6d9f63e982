using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using GoogleSheetsForUnity;
using UnityEngine;

namespace QUARILOR.TextManager
{
    /// <summary>
    /// Text lookup from the localization sheet rows (key, english, spanish). The rows ship with
    /// the game in Data/Localization.json and load on the first Get.
    /// </summary>
    public class TextManagerGS : MonoBehaviour
    {
        /// <summary>
        /// The text columns of a sheet row.
        /// </summary>
        public enum Language
        {
            English,
            Spanish,
        }

        private const string DATA_FILE = "Localization.json";

        /// <summary>
        /// Language Get answers in.
        /// </summary>
        public static Language CurrentLanguage { get; set; } = Language.English;

        private static Dictionary<string, Localization> m_Rows;

        /// <summary>
        /// Text of the key in the current language. Keys match without case; an unknown key, or
        /// one with no text in that language, returns the key itself.
        /// </summary>
        public static string Get(string key)
        {
            if (m_Rows == null)
            {
                Load();
            }

            Localization row;
            if (!m_Rows.TryGetValue(key, out row))
            {
                return key;
            }

            string text = CurrentLanguage == Language.Spanish ? row.spanish : row.english;
            return string.IsNullOrEmpty(text) ? key : text;
        }

        private static void Load()
        {
            string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", DATA_FILE));
            Localization[] rows = JsonSerializer.Deserialize<Localization[]>(json, new JsonSerializerOptions { IncludeFields = true });

            m_Rows = new Dictionary<string, Localization>(StringComparer.OrdinalIgnoreCase);
            foreach (Localization row in rows)
            {
                // A later row with the same key replaces the earlier one.
                m_Rows[row.key] = row;
            }
        }
    }
}
