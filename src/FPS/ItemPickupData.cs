/*
 * Pickup.Give hands this asset to FPSPlayerController.PickupItem, and the pickup stays in the
 * level when that returns false.
 */
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Gives one item of ItemType.
    /// </summary>
    [CreateAssetMenu(fileName = "ItemPickupData", menuName = "FPS/Pickups/Item Pickup Data", order = 0)]
    public class ItemPickupData : PickupData
    {
        public ItemType ItemType => m_ItemType;
        [SerializeField]
        private ItemType m_ItemType = null;
    }
}
