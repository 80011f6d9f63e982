using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Restores Value health; with Overcharge it may go past the normal maximum.
    /// </summary>
    [CreateAssetMenu(fileName = "HealthPickupData", menuName = "FPS/Pickups/Health Pickup Data", order = 0)]
    public class HealthPickupData : PickupData
    {
        public HealthPickupType HealthPickupType => m_HealthPickupType;
        [SerializeField]
        private HealthPickupType m_HealthPickupType = null;

        public int Value => m_Value;
        [SerializeField]
        private int m_Value = 25;

        public bool Overcharge => m_Overcharge;
        [SerializeField]
        private bool m_Overcharge = false;
    }
}
