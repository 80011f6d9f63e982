/*
 * Defines the serializable entries of a collection: a base that carries the lookup key, a game
 * object entry with its own optional pool settings, and an audio clip entry.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

namespace QUARILOR.AssetsManager
{
    [Serializable]
    public class AssetCollectionItem
    {
        [SerializeField, GUIColor(1f, 1f, 0f)] private string m_Key = string.Empty;
        /// <summary>
        /// Lower-cased on read; it is also the pool key when Init builds a pool for this item.
        /// </summary>
        public string Key { get { return m_Key.ToLower(); } }
    }

    [Serializable]
    public class AssetCollectionGameObject : AssetCollectionItem
    {
        [SerializeField] private GameObject m_GameObject;
        public GameObject GameObject { get { return m_GameObject; } }

        /// <summary>
        /// Init reads this flag and the three fields below only when the owning collection's
        /// CreatePools is off; otherwise the collection's pool values replace them.
        /// </summary>
        [SerializeField] private bool m_CreatePool;
        public bool CreatePool { get { return m_CreatePool; } }

        [SerializeField, ShowIf("m_CreatePool", true), Min(0f)] private int m_PoolSize;
        public int PoolSize { get { return m_PoolSize; } set { m_PoolSize = value; } }

        [SerializeField, ShowIf("m_CreatePool", true)] private bool m_AddPoolObjectScript = true;
        public bool AddPoolObjectScript { get { return m_AddPoolObjectScript; } set { m_AddPoolObjectScript = value; } }

        [SerializeField, ShowIf("m_CreatePool", true), Min(0f)] private float m_PoolObjectLifetime;
        public float PoolObjectLifetime { get { return m_PoolObjectLifetime; } set { m_PoolObjectLifetime = value; } }
    }

    [Serializable]
    public class AssetCollectionAudioClip : AssetCollectionItem
    {
        [SerializeField] private AudioClip m_AudioClip;
        public AudioClip AudioClip { get { return m_AudioClip; } }
    }
}
