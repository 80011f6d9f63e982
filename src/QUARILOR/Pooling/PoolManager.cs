using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUARILOR.Pooling
{
    /// <summary>
    /// Keeps the pools by key, matched without case (asset keys are read in lower case). A pool
    /// lives on a holder object in the scene, so loading a scene ends it with the rest; making a
    /// pool again with the same key replaces the old one.
    /// </summary>
    public static class PoolManager
    {
        private static readonly Dictionary<string, Pool> m_PoolDict = new Dictionary<string, Pool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Makes PoolSize inactive copies of the prefab on a new holder object ("Pool [key]"),
        /// placed under parent when one is given, and registers the pool by its key.
        /// </summary>
        public static Pool CreatePool(PoolData data, Transform parent = null)
        {
            if (data.Prefab == null)
            {
                Debug.LogWarning("PoolManager: Pool [" + data.PoolKey + "] has no prefab");
                return null;
            }

            // The holder is built inactive, so the copies get no Awake or OnEnable before they
            // are handed out.
            GameObject holder = new GameObject("Pool [" + data.PoolKey + "]");
            holder.SetActive(false);
            if (parent != null)
            {
                holder.transform.SetParent(parent);
            }

            Pool pool = holder.AddComponent<Pool>();
            pool.Init(data);
            holder.SetActive(true);

            m_PoolDict[data.PoolKey] = pool;
            return pool;
        }

        /// <summary>
        /// Takes a copy from the keyed pool, places it, parents it when a parent is given and
        /// activates it. T is GameObject or a component on the copy. An unknown key, or a pool
        /// that has been destroyed, logs a warning and returns false.
        /// </summary>
        public static bool GetObject<T>(string key, Vector3 position, Quaternion rotation, out T obj, Transform parent = null)
        {
            obj = default;
            if (!FindPool(key, out Pool pool))
            {
                return false;
            }

            return pool.GetObject(position, rotation, parent, out obj);
        }

        public static bool GetObject<T>(string key, Vector3 position, Quaternion rotation, Transform parent)
        {
            return GetObject(key, position, rotation, out T obj, parent);
        }

        private static bool FindPool(string key, out Pool pool)
        {
            if (m_PoolDict.TryGetValue(key, out pool) && pool != null)
            {
                return true;
            }

            Debug.LogWarning("PoolManager: Cannot find pool [" + key + "]");
            return false;
        }
    }
}
