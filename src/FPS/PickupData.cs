using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Base of the pickup data assets; the subclass says what the pickup gives.
    /// </summary>
    public abstract class PickupData : ScriptableObject
    {
        public PickupType PickupType => m_PickupType;
        [SerializeField]
        private PickupType m_PickupType = null;
    }
}
