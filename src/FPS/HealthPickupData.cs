/*
 * Pickup.Give passes Value and Overcharge to FightLogic.RestoreHealth; if that returns false, the
 * pickup stays and its event carries error 1.
 */
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Restores Value health (see RestorePickupData).
    /// </summary>
    [CreateAssetMenu(fileName = "HealthPickupData", menuName = "FPS/Pickups/Health Pickup Data", order = 0)]
    public class HealthPickupData : RestorePickupData
    {
        public HealthPickupType HealthPickupType => m_HealthPickupType;
        [SerializeField]
        private HealthPickupType m_HealthPickupType = null;
    }
}
