using System.Collections.Generic;
using UnityEngine;

namespace QUARILOR.Pooling
{
    /// <summary>
    /// A set of copies of one prefab, kept on the pool's holder object. A copy is free when it is
    /// not active in the scene: never handed out, returned, or switched off by its user. When every
    /// copy is out, the one handed out longest ago is taken back.
    /// </summary>
    public class Pool : MonoBehaviour
    {
        private string m_PoolKey = string.Empty;
        private GameObject m_Prefab;
        private bool m_AddPoolObjectScript;
        private float m_PoolObjectLifetime;

        /// <summary>
        /// Copies in the order they were handed out; the one out longest comes first.
        /// </summary>
        private List<GameObject> m_ObjectList = new List<GameObject>();

        public void Init(PoolData data)
        {
            m_PoolKey = data.PoolKey;
            m_Prefab = data.Prefab;
            m_AddPoolObjectScript = data.AddPoolObjectScript;
            m_PoolObjectLifetime = data.PoolObjectLifetime;

            for (int i = 0; i < data.PoolSize; i++)
            {
                m_ObjectList.Add(CreateObject());
            }
        }

        /// <summary>
        /// Hands out a copy where it was left, without moving it.
        /// </summary>
        public bool GetObject<T>(out T obj)
        {
            return TakeObject(false, Vector3.zero, Quaternion.identity, null, out obj);
        }

        public bool GetObject<T>(Vector3 position, Quaternion rotation, out T obj)
        {
            return TakeObject(true, position, rotation, null, out obj);
        }

        /// <summary>
        /// Without a parent the copy goes back under the pool's holder.
        /// </summary>
        public bool GetObject<T>(Vector3 position, Quaternion rotation, Transform parent, out T obj)
        {
            return TakeObject(true, position, rotation, parent, out obj);
        }

        private bool TakeObject<T>(bool place, Vector3 position, Quaternion rotation, Transform parent, out T obj)
        {
            int index = NextIndex();
            GameObject copy = m_ObjectList[index];

            obj = (typeof(T) == typeof(GameObject)) ? (T)(object)copy : copy.GetComponent<T>();
            if (obj == null)
            {
                Debug.LogWarning("Pool [" + m_PoolKey + "]: " + copy.name + " has no " + typeof(T).Name);
                return false;
            }

            // A copy taken back while still out is switched off first, so it gets OnDisable and
            // OnEnable like a fresh one.
            if (copy.activeSelf)
            {
                copy.SetActive(false);
            }

            Transform copyTransform = copy.transform;
            Transform newParent = (parent != null) ? parent : transform;
            if (copyTransform.parent != newParent)
            {
                copyTransform.SetParent(newParent);
            }
            if (place)
            {
                copyTransform.SetPositionAndRotation(position, rotation);
            }

            m_ObjectList.RemoveAt(index);
            m_ObjectList.Add(copy);

            copy.SetActive(true);
            return true;
        }

        private int NextIndex()
        {
            // Copies destroyed with an object they were parented to are made again.
            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                if (m_ObjectList[i] == null)
                {
                    m_ObjectList[i] = CreateObject();
                }
            }
            // A pool of size zero still hands out one copy.
            if (m_ObjectList.Count == 0)
            {
                m_ObjectList.Add(CreateObject());
            }

            for (int i = 0; i < m_ObjectList.Count; i++)
            {
                if (!m_ObjectList[i].activeInHierarchy)
                {
                    return i;
                }
            }

            return 0;
        }

        private GameObject CreateObject()
        {
            GameObject copy = Instantiate(m_Prefab, transform.position, transform.rotation, transform);
            copy.SetActive(false);

            if (m_AddPoolObjectScript)
            {
                PoolObject poolObject = copy.GetComponent<PoolObject>();
                if (poolObject == null)
                {
                    poolObject = copy.AddComponent<PoolObject>();
                }
                poolObject.Init(this, m_PoolObjectLifetime);
            }

            return copy;
        }
    }
}
