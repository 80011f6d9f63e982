/*
 * Pickup.Give passes Value and Overcharge to FightLogic.RestoreArmor; when that returns false, the
 * pickup stays in the level.
 */
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Restores Value armor (see RestorePickupData).
    /// </summary>
    [CreateAssetMenu(fileName = "ArmorPickupData", menuName = "FPS/Pickups/Armor Pickup Data", order = 0)]
    public class ArmorPickupData : RestorePickupData
    {
        public ArmorPickupType ArmorPickupType => m_ArmorPickupType;
        [SerializeField]
        private ArmorPickupType m_ArmorPickupType = null;
    }
}
