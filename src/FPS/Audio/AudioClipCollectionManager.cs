/*
 * Finds sound collections by key and plays or stops their items. On Awake it gathers every
 * AudioClipCollection component under this object into the list and indexes them by key.
 * GetCollection, GetItem, Play and Stop then go through that dictionary, while StopAll without a
 * key walks the list. PlayNew takes a separate route: it searches the serialized data entries
 * rather than the dictionary and plays what it finds on this manager's own source. An unknown
 * collection key logs an error and yields null or false.
 */
using Sirenix.OdinInspector;

using UnityEngine;
using UnityEngine.Audio;

using QUARILOR.AssetsManager;

using System.Collections.Generic;

namespace FPS.Audio
{
    public class AudioClipCollectionManager : MonoBehaviour
    {
        /// <summary>
        /// Only PlayNew plays on this source; the other play paths use each item's own source.
        /// </summary>
        public AudioSource m_AudioSource;
        public AudioMixerGroup m_AudioMixerGroup;
        /// <summary>
        /// Awake replaces this list with the child components, so entries set in the inspector are
        /// discarded.
        /// </summary>
        [InfoBox("Collection list is generated at runtime, do not put anything here", InfoMessageType.Info)]
        public List<AudioClipCollection> m_CollectionList = new List<AudioClipCollection>();

        private Dictionary<string, AudioClipCollection> m_CollectionDict = new Dictionary<string, AudioClipCollection>();

        /// <summary>
        /// Only PlayNew searches these entries; Awake and RebuildDictionary never touch them.
        /// </summary>
        public List<AudioClipCollectionData> m_CollectionDataList = new List<AudioClipCollectionData>();

        private void Awake()
        {
            //get collection list
            m_CollectionList = new List<AudioClipCollection>(GetComponentsInChildren<AudioClipCollection>());

            //fill the dictionary
            RebuildDictionary();
        }

        /// <summary>
        /// The list is cleared and refilled from m_CollectionList, so this must be called again
        /// after that list changes or lookups will miss the new entries.
        /// </summary>
        public void RebuildDictionary()
        {
            m_CollectionDict.Clear();

            for(int i = 0; i < m_CollectionList.Count; i++)
            {
                // The first collection with a given key wins and later ones are skipped with a
                // warning. For example, keys A, B, A index the first A and B only.
                if (m_CollectionDict.ContainsKey(m_CollectionList[i].Key) == true)
                {
                    Debug.LogWarning("AudioClipCollection already in dict " + m_CollectionList[i].Key);
                    continue;
                }

                m_CollectionDict.Add(m_CollectionList[i].Key, m_CollectionList[i]);
            }
        }

        public AudioClipCollection GetCollection(string key)
        {
            if (m_CollectionDict.ContainsKey(key) == true)
            {
                return m_CollectionDict[key];
            }

            GameLog.DebugLogError("AudioClipCollectionManager does not contain collection with key [" + key + "]");
            return null;
        }

        public bool GetCollection(string key, out AudioClipCollection collection)
        {
            collection = GetCollection(key);
            return collection != null;
        }

        /// <summary>
        /// Null is returned both when the collection is missing, which logs an error, and when the
        /// collection has no such item.
        /// </summary>
        public AudioClipCollectionItem GetItem(string collectionKey, string itemKey)
        {
            AudioClipCollection collection = null;
            AudioClipCollectionItem item = null;

            if (GetCollection(collectionKey, out collection) == true)
            {
                if (collection.GetItem(itemKey, out item) == true)
                {
                    return item;
                }
            }

            return null;
        }

        public bool GetItem(string collectionKey, string itemKey, out AudioClipCollectionItem item)
        {
            item = GetItem(collectionKey, itemKey);
            return item != null;
        }

        /// <summary>
        /// The item plays on its own source. PlayNew differs here because it plays on this
        /// manager's source.
        /// </summary>
        public void Play(string collectionKey, string itemKey)
        {
            AudioClipCollection collection = null;
            AudioClipCollectionItem item = null;

            if (GetCollection(collectionKey, out collection) == true)
            {
                if (collection.GetItem(itemKey, out item) == true)
                {
                    item.Play();
                }
            }
        }

        /// <summary>
        /// Because it reads the serialized data list, this works whether or not Awake has filled
        /// the dictionary, and it stays silent when no entry or item matches.
        /// </summary>
        public void PlayNew(string collectionKey, string itemKey)
        {
            foreach(AudioClipCollectionData collection in m_CollectionDataList)
            {
                AudioClipCollectionItem item = null;
                if(collection.Key == collectionKey)
                {
                    // Every data entry with a matching key is checked, so a later match replaces
                    // the clip and restarts playback. The item plays on this source with its own clip
                    // choice (its single clip, else one from its list) and loop setting.
                    if(collection.GetItem(itemKey, out item) == true)
                    {
                        item.Play(m_AudioSource);
                    }
                }
            }
        }

        /// <summary>
        /// The item key is passed on, and the collection decides which item to stop.
        /// </summary>
        public void Stop(string collectionKey, string itemKey)
        {
            AudioClipCollection collection = null;

            if (GetCollection(collectionKey, out collection) == true)
            {
                collection.Stop(itemKey);
            }
        }

        //stop all items in a given or all collections
        public void StopAll(string collectionKey = "")
        {
            //no collection key was given, so we stop all collections
            if (string.IsNullOrEmpty(collectionKey) == true)
            {
                // Walking the list rather than the dictionary means collections skipped as
                // duplicate keys are stopped too.
                foreach (AudioClipCollection collection in m_CollectionList)
                {
                    collection.StopAll();
                }
            }
            //only stop the collection with the given key
            else
            {
                // Only the first collection indexed under this key is stopped.
                AudioClipCollection collection = null;
                if (GetCollection(collectionKey, out collection) == true)
                {
                    collection.StopAll();
                }
            }
        }
    }
}
