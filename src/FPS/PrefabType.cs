/*
 * Serializable description of something to spawn. A non-empty pool key sends the request to
 * PoolManager. Otherwise the GameObject is instantiated directly and, if Lifetime is positive,
 * destroyed after that many seconds.
 */
using QUARILOR.Pooling;
using UnityEngine;

namespace FPS
{
    [System.Serializable]
    public class PrefabType
    {
        [SerializeField] private string m_PrefabPoolKey = string.Empty;
        [SerializeField] private GameObject m_GameObject;
        [SerializeField] private float m_Lifetime;

        public GameObject GameObject => m_GameObject;
        public string PrefabPoolKey => m_PrefabPoolKey;
        public float Lifetime => m_Lifetime;

        public void Instantiate(Vector3 position, Quaternion rotation, Transform parent = null)
        {
            // The pool key takes precedence; when it is set, m_GameObject and m_Lifetime are not
            // used.
            if(!string.IsNullOrEmpty(m_PrefabPoolKey))
            {
                PoolManager.GetObject<GameObject>(m_PrefabPoolKey, position, rotation, parent);
            }
            else
            {
                if(m_GameObject != null)
                {
                    GameObject go = Object.Instantiate(m_GameObject, position, rotation, parent);
                    // A Lifetime of zero or less leaves the instance alive.
                    if(go != null && m_Lifetime > 0f)
                    {
                        Object.Destroy(go, m_Lifetime);
                    }
                }
            }
        }
    }
}
