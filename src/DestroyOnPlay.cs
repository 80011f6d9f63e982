/*
 * Destroys its own GameObject m_Lifetime seconds after the component wakes.
 */
using UnityEngine;

public class DestroyOnPlay : MonoBehaviour
{
    [SerializeField] private float m_Lifetime;

    private void Awake()
    {
        Destroy(gameObject, m_Lifetime);
    }
}
