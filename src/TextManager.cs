/*
 * Static localized-text lookup that loads its data lazily on the first Get or GetAll call. Init
 * reads a language list from the config JSON, then a table of keyed entries from the text JSON. It
 * fills one dictionary per language, keyed by lowercased text key. Get answers in the first
 * configured language, while GetAll returns the entries for every configured language. The
 * Instance property only locates a scene object; the lookups never use it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;



public class TextManager : MonoBehaviour
{
    static TextManager instance;
    public static TextManager Instance
    {
        get
        {
            // Caches the first TextManager found in the scene; stays null if there is none.
            if (instance == null) instance = FindObjectOfType<TextManager>();
            return instance;
        }
    }

    /// <summary>
    /// Static state shared by every caller; the order of m_Languages decides which language Get
    /// uses and the line order in GetAll.
    /// </summary>
    static List<LanguageType> m_Languages = new List<LanguageType>();
    static Dictionary<LanguageType, Dictionary<string, string>> m_TextData = new Dictionary<LanguageType, Dictionary<string, string>>();
    static bool m_IsInitialized = false;

    static void Init()
    {
        if (m_IsInitialized) return;
        // The flag is set before loading, so loading runs at most once, even if it throws partway.
        m_IsInitialized = true;
        InitLanguages();
        InitTextData();
    }

    static void InitLanguages()
    {
        string configData = FileReader.GetConfigData();
        bool storeExcessLevels = false, strict = false;
        JSONObject configDataJSON = new JSONObject(configData, -2, storeExcessLevels, strict);
        if (configDataJSON.HasField("language"))
        {
            // The previous list is cleared only when the config actually has a language field.
            m_Languages.Clear();
            JSONObject languagesJSON = configDataJSON.GetField("language");
            for (int i = 0; i < languagesJSON.Count; i++)
            {
                try
                {
                    // Each entry must match a LanguageType name exactly, since Enum.Parse is
                    // case-sensitive here; entries that fail to parse are skipped silently by the
                    // empty catch.
                    LanguageType language = (LanguageType)System.Enum.Parse(typeof(LanguageType), languagesJSON[i].str);
                    m_Languages.Add(language);
                }
                catch
                {

                }
            }
        }
        if (m_Languages.Count == 0)
        {
            // Falls back to DE when the config names no usable language, so the list is never
            // empty after loading.
            m_Languages.Add(LanguageType.DE);
        }

        Debug.Log("Languages initialized : " + m_Languages.Count);

        
    }

    static void InitTextData()
    {
        string textData = FileReader.GetTextData();
        bool storeExcessLevels = false, strict = false;
        JSONObject textDataJSON = new JSONObject(textData, -2, storeExcessLevels, strict);
        // For each keyed entry and each language, stores that language's field or the placeholder
        // "missing text". Two keys that differ only in case would make Dictionary.Add throw.
        for (int i = 0; i < textDataJSON.Count; i++)
        {
            foreach (LanguageType language in m_Languages)
            {
                string key = textDataJSON.keys[i];
                string txt = "missing text";
                if (textDataJSON[i].HasField(language.ToString()))
                {
                    txt = textDataJSON[i].GetField(language.ToString()).str;
                }
                if (!m_TextData.ContainsKey(language))
                {
                    m_TextData.Add(language, new Dictionary<string, string>());
                }
                m_TextData[language].Add(key.ToLower(), txt);
            }
        }
        Debug.Log("Text data initialized");

    }

    static public string Get(string key)
    {
        Init();
        // Defaults to the lowercased key; e.g. Get("Start_Btn") with no entry returns "start_btn".
        string txt = key.ToLower();
        if (m_Languages.Count > 0 && m_TextData.ContainsKey(m_Languages[0]))
        {
            if (!m_TextData[m_Languages[0]].TryGetValue(key.ToLower(), out txt))
            {
                // TryGetValue sets txt to null on a miss, so the fallback has to be assigned again
                // here.
                txt = key.ToLower();
            }
        }
        return txt;
    }

    static public List<string> GetAll(string p_Key)
    {
        Init();
        List<string> texts = new List<string>();
        foreach (LanguageType language in m_Languages)
        {
            if (m_TextData.ContainsKey(language))
            {
                string text = "missing text";
                // A language that lacks the key is skipped, so the list can be shorter than
                // m_Languages or empty; entries stored as the "missing text" placeholder are still
                // returned.
                if (m_TextData[language].TryGetValue(p_Key.ToLower(), out text))
                {
                    texts.Add(text);
                }
            }
        }
        return texts;
    }
}
