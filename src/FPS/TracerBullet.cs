/*
 * Activate sets the pose, target and speed; each Update then moves the tracer toward the target
 * until it lands there. On arrival it goes back through its PoolObject, or is switched off if it
 * has none. OnDisable clears the flag, so a reused copy waits for the next Activate.
 */
using QUARILOR.Pooling;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// A pooled tracer ("tracer_bullet") that flies to its target at a constant speed and goes
    /// back to its pool on arrival.
    /// </summary>
    public class TracerBullet : MonoBehaviour
    {
        private Vector3 m_TargetPosition;
        private float m_Speed;
        private bool m_IsFlying;

        private void OnDisable()
        {
            m_IsFlying = false;
        }

        public void Activate(Vector3 position, Vector3 direction, Vector3 targetPosition, float speed)
        {
            transform.SetPositionAndRotation(position, Quaternion.LookRotation(direction));
            m_TargetPosition = targetPosition;
            m_Speed = speed;
            m_IsFlying = true;
        }

        private void Update()
        {
            if (!m_IsFlying)
            {
                return;
            }

            transform.position = Vector3.MoveTowards(transform.position, m_TargetPosition, m_Speed * Time.deltaTime);

            // MoveTowards never overshoots, so this exact comparison does match: with 3 units left
            // and a 5-unit step, the tracer lands right on the target.
            if (transform.position == m_TargetPosition)
            {
                m_IsFlying = false;

                PoolObject poolObject = GetComponent<PoolObject>();
                if (poolObject != null)
                {
                    poolObject.ReturnToPool(0f);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
