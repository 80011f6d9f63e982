/*
 * Scene-wide access point. On Awake it initializes each listed database, creating their pools, and
 * it answers lookups by asking the databases in list order and returning the first hit.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace QUARILOR.AssetsManager
{
    public class AssetsManager : Singleton<AssetsManager>
    {
        [SerializeField, LabelText("Asset Databases")] private List<AssetDatabase> m_DatabaseList = new List<AssetDatabase>();

        private void Awake()
        {
            foreach(AssetDatabase assetDatabase in m_DatabaseList)
            {
                assetDatabase.Init();
            }
        }

        /// <summary>
        /// A miss here logs nothing, unlike the GameObject overload.
        /// </summary>
        public bool Get<T>(string collectionKey, string itemKey, out T asset, bool autoInstantiate = false)
        {
            foreach(AssetDatabase assetDatabase in m_DatabaseList)
            {
                if(assetDatabase.GetAsset<T>(collectionKey, itemKey, out asset))
                {
                    return true;
                }
            }

            asset = default;
            return false;
        }

        /// <summary>
        /// Calls with an out GameObject bind to this overload rather than to Get&lt;GameObject&gt;,
        /// so they get the prefab itself and a warning on a miss.
        /// </summary>
        public bool Get(string collectionKey, string itemKey, out GameObject asset)
        {
            foreach (AssetDatabase assetDatabase in m_DatabaseList)
            {
                if (assetDatabase.GetAsset(collectionKey, itemKey, out asset))
                {
                    return true;
                }
            }

            Debug.LogWarning("AssetManager: Cannot find collection [" + collectionKey + "] or item [" + itemKey + "]");
            asset = null;
            return false;
        }
    }
}
