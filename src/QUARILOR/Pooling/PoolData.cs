using UnityEngine;

namespace QUARILOR.Pooling
{
    /// <summary>
    /// Settings for one pool: its key, the prefab to copy and how many copies to make. With
    /// AddPoolObjectScript each copy gets a PoolObject that sends it back after
    /// PoolObjectLifetime seconds (zero or less keeps it out until it is returned).
    /// </summary>
    public class PoolData
    {
        private string m_PoolKey = string.Empty;
        private GameObject m_Prefab;
        private int m_PoolSize;
        private bool m_AddPoolObjectScript = true;
        private float m_PoolObjectLifetime;

        public string PoolKey { get { return m_PoolKey; } set { m_PoolKey = value; } }
        public GameObject Prefab { get { return m_Prefab; } set { m_Prefab = value; } }
        public int PoolSize { get { return m_PoolSize; } set { m_PoolSize = value; } }
        public bool AddPoolObjectScript { get { return m_AddPoolObjectScript; } set { m_AddPoolObjectScript = value; } }
        public float PoolObjectLifetime { get { return m_PoolObjectLifetime; } set { m_PoolObjectLifetime = value; } }

        public PoolData()
        {
        }

        public PoolData(string poolKey, GameObject prefab, int poolSize, bool addPoolObjectScript = true, float poolObjectLifetime = 0f)
        {
            m_PoolKey = poolKey;
            m_Prefab = prefab;
            m_PoolSize = poolSize;
            m_AddPoolObjectScript = addPoolObjectScript;
            m_PoolObjectLifetime = poolObjectLifetime;
        }
    }
}
