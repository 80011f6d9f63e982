using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Restores Value armor; with Overcharge it may go past the normal maximum.
    /// </summary>
    [CreateAssetMenu(fileName = "ArmorPickupData", menuName = "FPS/Pickups/Armor Pickup Data", order = 0)]
    public class ArmorPickupData : PickupData
    {
        public ArmorPickupType ArmorPickupType => m_ArmorPickupType;
        [SerializeField]
        private ArmorPickupType m_ArmorPickupType = null;

        public int Value => m_Value;
        [SerializeField]
        private int m_Value = 25;

        public bool Overcharge => m_Overcharge;
        [SerializeField]
        private bool m_Overcharge = false;
    }
}
