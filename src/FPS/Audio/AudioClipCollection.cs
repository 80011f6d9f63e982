/*
 * Keeps a named set of audio items that can be looked up, played and stopped by string key, either
 * on a scene object or in a shared asset. The component's Awake gives each listed item a fallback
 * AudioSource and mixer group, then builds a key-to-item dictionary from the list. Lookups,
 * SetClip, Play and Stop all go through that dictionary, while StopAll walks the list. The list
 * and the dictionary hold the same item objects, so a change made through one is seen through the
 * other. Items appended to the list can be found by key only after RebuildDictionary runs again.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace FPS.Audio
{
    public class AudioClipCollection : MonoBehaviour
    {
        #region
        [SerializeField]
        private string m_Key = "";
        [SerializeField]
        private AudioSource m_AudioSource;
        [SerializeField]
        private AudioMixerGroup m_AudioMixerGroup;
        [SerializeField]
        private bool m_IsDefault;
        /// <summary>
        /// The list is the source of truth; m_ItemDict is a cache that goes stale whenever the list
        /// changes, until RebuildDictionary is called.
        /// </summary>
        [InfoBox("You can add items from script with AddItem(), but do not forget do rebuild the dictionary with RebuildDictionary()")]
        public List<AudioClipCollectionItem> m_ItemList = new List<AudioClipCollectionItem>();
        private Dictionary<string, AudioClipCollectionItem> m_ItemDict = new Dictionary<string, AudioClipCollectionItem>();
        public AudioClipCollectionData m_Data;
        #endregion

        #region getters/setters
        public string Key { get { return m_Key; } }
        public AudioSource AudioSource { get => m_AudioSource; set => m_AudioSource = value; }
        #endregion

        #region Methods
        protected void AddItem(AudioClipCollectionItem item)
        {
            m_ItemList.Add(item);
        }

        /// <summary>
        /// Subclasses must call base.Awake so the fallback assignment and the first dictionary
        /// build happen. An AudioSource or mixer group set on an item in the inspector takes
        /// precedence; the component-level ones only fill gaps.
        /// </summary>
        protected virtual void Awake()
        {
            foreach (AudioClipCollectionItem item in m_ItemList)
            {
                if(item.AudioSource == null)
                {
                    item.AudioSource = m_AudioSource;
                }
                if(item.AudioSource.outputAudioMixerGroup == null)
                {
                    item.AudioSource.outputAudioMixerGroup = m_AudioMixerGroup;
                }
            }
            RebuildDictionary();
        }
        #endregion

        #region interaction
        public void RebuildDictionary()
        {
            // Clearing first lets the rebuild run any number of times. With duplicate keys the
            // first item in list order wins: a list of [a, b, a] ends with two entries and one
            // warning, and the second a is reached only by StopAll.
            m_ItemDict.Clear();
            foreach (AudioClipCollectionItem item in m_ItemList)
            {
                if (m_ItemDict.ContainsKey(item.Key))
                {
                    Debug.LogWarning("AudioClipCollectionItem already in dict " + item.Key);
                    continue;
                }
                m_ItemDict.Add(item.Key, item);
            }
        }

        public AudioClipCollectionItem GetItem(string key)
        {

            // An unknown key logs an error and yields null rather than throwing.
            if (m_ItemDict.ContainsKey(key))
            {
                return m_ItemDict[key];
            }

            GameLog.DebugLogError("AudioClipCollection " + m_Key + " does not contain item with key [" + key + "]");
            return null;
        }

        /// <summary>
        /// Wraps the lookup for if-style use; it still logs an error on a miss.
        /// </summary>
        public bool GetItem(string key, out AudioClipCollectionItem item)
        {
            item = GetItem(key);
            return item != null;
        }

        /// <summary>
        /// Returns false without logging when the clip is null or the key is unknown, so callers
        /// must check the result. On success the new clip replaces the item's clip for every later
        /// Play.
        /// </summary>
        public bool SetClip(string key, AudioClip clip)
        {
            if (clip == null)
            {
                return false;
            }

            if (!m_ItemDict.ContainsKey(key))
            {
                return false;
            }

            m_ItemDict[key].AudioClip = clip;
            return true;
        }

        public void Play(string key)
        {
            if (GetItem(key, out AudioClipCollectionItem item))
            {
                item.Play();
            }
        }

        public void PlayNew(string key)
        {

        }

        public void Stop(string key)
        {
            if (GetItem(key, out AudioClipCollectionItem item))
            {
                item.Stop();
            }
        }

        /// <summary>
        /// Walks the list, not the dictionary, so items skipped as duplicates or added without a
        /// rebuild are stopped as well.
        /// </summary>
        public void StopAll()
        {
            foreach (AudioClipCollectionItem item in m_ItemList)
            {
                item.Stop();
            }
        }

        #endregion
    }

    [CreateAssetMenu(fileName = "AudioClipCollectionData", menuName = "Audio/AudioClipCollectionData", order = 0)]
    public class AudioClipCollectionData : ScriptableObject
    {
        [SerializeField]
        private string m_Key = "";
        public string Key { get { return m_Key; } }
        public List<AudioClipCollectionItem> m_ItemList = new List<AudioClipCollectionItem>();
        private Dictionary<string, AudioClipCollectionItem> m_ItemDict = new Dictionary<string, AudioClipCollectionItem>();

        /// <summary>
        /// Same rule as the component's rebuild: the first item per key wins, and later duplicates
        /// only log a warning.
        /// </summary>
        public void RebuildDictionary()
        {
            m_ItemDict.Clear();
            foreach (AudioClipCollectionItem item in m_ItemList)
            {
                if (m_ItemDict.ContainsKey(item.Key))
                {
                    Debug.LogWarning("AudioClipCollectionItem already in dict " + item.Key);
                    continue;
                }
                m_ItemDict.Add(item.Key, item);
            }
        }

        public AudioClipCollectionItem GetItem(string key)
        {
            // The asset's dictionary is not serialized, so it is built lazily on the first lookup.
            // An empty list keeps the dictionary empty, so every lookup rebuilds again. Items
            // added to a list that already built its dictionary are not seen until
            // RebuildDictionary is called.
            if (m_ItemDict.Count == 0)
            {
                RebuildDictionary();
            }

            if (m_ItemDict.ContainsKey(key))
            {
                return m_ItemDict[key];
            }

            GameLog.DebugLogError("AudioClipCollection " + m_Key + " does not contain item with key [" + key + "]");
            return null;
        }

        public bool GetItem(string key, out AudioClipCollectionItem item)
        {
            item = GetItem(key);
            return item != null;
        }
    }
}
