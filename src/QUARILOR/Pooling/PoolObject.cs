using System.Collections;
using UnityEngine;

namespace QUARILOR.Pooling
{
    /// <summary>
    /// Put on pooled copies. Sends the copy back to its pool (inactive, under the pool's holder);
    /// with a lifetime above zero it goes back by itself that many seconds after each time it is
    /// handed out.
    /// </summary>
    public class PoolObject : MonoBehaviour
    {
        [SerializeField] private float m_Lifetime;
        public float Lifetime { get { return m_Lifetime; } }

        private Pool m_Pool;

        public void Init(Pool pool, float lifetime)
        {
            m_Pool = pool;
            m_Lifetime = lifetime;
        }

        private void OnEnable()
        {
            if (m_Lifetime > 0f)
            {
                ReturnToPool(m_Lifetime);
            }
        }

        /// <summary>
        /// A later call replaces a return still waiting. Zero, or a copy that is not active,
        /// returns at once.
        /// </summary>
        public void ReturnToPool(float delay)
        {
            StopAllCoroutines();

            if (delay > 0f && gameObject.activeInHierarchy)
            {
                StartCoroutine(ReturnDelayed(delay));
            }
            else
            {
                Return();
            }
        }

        private IEnumerator ReturnDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            Return();
        }

        private void Return()
        {
            // Back under the holder, so it is not destroyed with an object it was parented to.
            if (m_Pool != null && transform.parent != m_Pool.transform)
            {
                transform.SetParent(m_Pool.transform);
            }
            gameObject.SetActive(false);
        }
    }
}
