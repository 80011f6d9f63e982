/*
 * Holds one named group of assets edited in the Odin inspector. The assigned type asset picks
 * which list is shown and which list lookups search. The pool fields are collection-wide settings:
 * whenever CreatePools is on, AssetDatabase.Init uses them for every game object item in place of
 * the item's own.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace QUARILOR.AssetsManager
{
    [Serializable]
    public class AssetCollection
    {
        [SerializeField, GUIColor(0f, 1f, 0f)] private string m_Key = "";
        /// <summary>
        /// Lower-cased on each read, and lookups also compare ignoring case, so mixed-case keys
        /// still match.
        /// </summary>
        public string Key { get { return m_Key.ToLower(); } }
        
        [SerializeField] private AssetCollectionAssetType m_AssetType;
        public AssetCollectionAssetType AssetType { get { return m_AssetType; } }

        /// <summary>
        /// ShowIf and AssetDatabase compare this object name against TYPESTR_GAME_OBJECT and
        /// TYPESTR_AUDIO_CLIP, so the type asset's name must equal one of them exactly.
        /// </summary>
        private string m_AssetTypeStr { get { return m_AssetType.name; } }
        public string AssetTypeStr { get { return m_AssetTypeStr; } }

        [SerializeField, ShowIf("m_AssetTypeStr", AssetCollectionAssetType.TYPESTR_GAME_OBJECT), LabelText("Game Objects")]
        private List<AssetCollectionGameObject> m_GameObjectList = new List<AssetCollectionGameObject>();
        public List<AssetCollectionGameObject> GameObjectList { get { return m_GameObjectList; } }

        [SerializeField, ShowIf("m_AssetTypeStr", AssetCollectionAssetType.TYPESTR_AUDIO_CLIP), LabelText("Audio Clips")]
        private List<AssetCollectionAudioClip> m_AudioClipList = new List<AssetCollectionAudioClip>();
        public List<AssetCollectionAudioClip> AudioClipList { get { return m_AudioClipList; } }

        [SerializeField] private bool m_CreatePools;
        public bool CreatePools { get { return m_CreatePools; } }

        [SerializeField, ShowIf("m_CreatePools", true), Min(0f)]  private int m_PoolSize;
        public int PoolSize { get { return m_PoolSize; } set { m_PoolSize = value; } }

        [SerializeField, ShowIf("m_CreatePools", true)] private bool m_AddPoolObjectScript = true;
        public bool AddPoolObjectScript { get { return m_AddPoolObjectScript; } set { m_AddPoolObjectScript = value; } }

        [SerializeField, ShowIf("m_CreatePools", true), Min(0f)] private float m_PoolObjectLifetime;
        public float PoolObjectLifetime { get { return m_PoolObjectLifetime; } set { m_PoolObjectLifetime = value; } }
    }
}
