/*
 * Stores a list of asset collections and resolves a collection key plus an item key to a game
 * object, a component on one, or an audio clip. Lookups scan the lists in order and ignore case,
 * so the first matching collection and the first matching item win. FindItem is the shared search;
 * it picks the game object or audio list from the collection's type string, and the typed GetAsset
 * overloads cast its result. Init, which AssetsManager calls on Awake, gives PoolManager a
 * PoolData for each pooled game object item.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using QUARILOR.Pooling;

namespace QUARILOR.AssetsManager
{
    [CreateAssetMenu(fileName = "AssetDatabase", menuName = "QUARILOR/Asset Manager/Asset Database", order = 0)]
    public class AssetDatabase : ScriptableObject
    {
        [SerializeField, LabelText("Collections")] private List<AssetCollection> m_CollectionList;

        private Dictionary<string, AssetCollection> m_CollectionDict = new Dictionary<string, AssetCollection>();

        /// <summary>
        /// Finds the collection once to read its type string, then FindItem searches again by the
        /// same key; the result is false when either key misses or the asset is absent.
        /// </summary>
        public bool GetAsset<T>(string collectionKey, string itemKey, out T asset)
        {
            asset = default;
            AssetCollection collection = m_CollectionList.Find(c => string.Compare(c.Key, collectionKey, true) == 0);

            if (collection != null)
            {
                FindItem(collectionKey, itemKey, out AssetCollectionItem item);

                if (item != null)
                {
                    switch (collection.AssetTypeStr)
                    {
                        case AssetCollectionAssetType.TYPESTR_GAME_OBJECT:
                            // TryGetComponent yields a true null when the prefab lacks T (in the
                            // editor GetComponent gives a placeholder that passes the null check
                            // below), so the method returns false.
                            ((AssetCollectionGameObject)item).GameObject.TryGetComponent(out asset);
                            break;
                        case AssetCollectionAssetType.TYPESTR_AUDIO_CLIP:
                            // T must be AudioClip or a type an AudioClip can be cast to, or this
                            // cast throws InvalidCastException.
                            asset = (T)(object)((AssetCollectionAudioClip)item).AudioClip;
                            break;
                    }
                }
            }

            return asset != null;
        }

        public bool GetAsset(string collectionKey, string itemKey, out GameObject asset)
        {
            asset = null;
            // FindItem can also return an audio item, so this cast assumes collectionKey names a
            // game object collection.
            if(FindItem(collectionKey, itemKey, out AssetCollectionItem item))
            {
                asset = ((AssetCollectionGameObject)item).GameObject;
            }

            return asset != null;
        }

        public bool GetAsset(string collectionKey, string itemKey, out AudioClip asset)
        {
            asset = null;
            // Same as the game object overload; this cast assumes an audio clip collection.
            if (FindItem(collectionKey, itemKey, out AssetCollectionItem item))
            {
                asset = ((AssetCollectionAudioClip)item).AudioClip;
                
            }
            else
            {
                Debug.Log("fuck no");
            }

            return asset != null;
        }

        public bool FindItem(string collectionKey, string itemKey, out AssetCollectionItem item)
        {
            item = null;
            AssetCollection collection = m_CollectionList.Find(c => string.Compare(c.Key, collectionKey, true) == 0);

            // Only one type string can match, so at most one list is searched; a type asset with
            // any other name leaves item null, and the method returns false.
            if (collection != null)
            {
                if (collection.AssetTypeStr == AssetCollectionAssetType.TYPESTR_GAME_OBJECT)
                {
                    item = collection.GameObjectList.Find(i => string.Compare(i.Key, itemKey, true) == 0);
                }

                if (collection.AssetTypeStr == AssetCollectionAssetType.TYPESTR_AUDIO_CLIP)
                {
                    item = collection.AudioClipList.Find(i => string.Compare(i.Key, itemKey, true) == 0);
                }
            }

            return item != null;
        }

        /// <summary>
        /// Searches only GameObjectList, whatever the collection's type, and yields the matched
        /// item's GameObject in every case, because the assignment after the switch sets it again.
        /// </summary>
        public bool GetAssetX(string collectionKey, string itemKey, out GameObject prefab)
        {
            prefab = null;
            AssetCollection collection = m_CollectionList.Find(c => string.Compare(c.Key, collectionKey, true) == 0);

            if (collection != null)
            {
                AssetCollectionItem item = collection.GameObjectList.Find(i => string.Compare(i.Key, itemKey, true) == 0);

                if (item != null)
                {
                    switch (collection.AssetTypeStr)
                    {
                        case AssetCollectionAssetType.TYPESTR_GAME_OBJECT:
                            prefab = ((AssetCollectionGameObject)item).GameObject;
                            break;
                        case AssetCollectionAssetType.TYPESTR_AUDIO_CLIP:
                            break;
                    }

                    prefab = ((AssetCollectionGameObject)item).GameObject;
                }
            }

            return prefab != null;
        }

        /// <summary>
        /// Walks GameObjectList of every collection, including audio-typed ones whose hidden list
        /// still holds serialized entries. It creates one pool for each item flagged either
        /// directly or through its collection.
        /// </summary>
        public void Init()
        {
            foreach(AssetCollection collection in m_CollectionList)
            {
                foreach(AssetCollectionGameObject assetCollectionItem in collection.GameObjectList)
                {
                    if(collection.CreatePools || assetCollectionItem.CreatePool)
                    {
                        PoolData poolData = new PoolData();
                        poolData.PoolKey = assetCollectionItem.Key;
                        poolData.Prefab = assetCollectionItem.GameObject;

                        // Collection settings win: with CreatePools on, the item's own size,
                        // script flag and lifetime are ignored even if it also set CreatePool.
                        if(collection.CreatePools)
                        {
                            poolData.PoolSize = collection.PoolSize;
                            poolData.AddPoolObjectScript = collection.AddPoolObjectScript;
                            poolData.PoolObjectLifetime = collection.PoolObjectLifetime;
                        }
                        else
                        {
                            poolData.PoolSize = assetCollectionItem.PoolSize;
                            poolData.AddPoolObjectScript = assetCollectionItem.AddPoolObjectScript;
                            poolData.PoolObjectLifetime = assetCollectionItem.PoolObjectLifetime;
                        }

                        PoolManager.CreatePool(poolData);
                    }
                }
            }
        }
    }
}
