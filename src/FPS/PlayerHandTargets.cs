/*
 * Serializable holder for the palm transform used as a hand target.
 */
using UnityEngine;

namespace FPS
{
    [System.Serializable]
    public class PlayerHandTargets
    {
        [SerializeField] public Transform m_Palm = null;
    }
}
