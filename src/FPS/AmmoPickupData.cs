/*
 * Pickup.Give sends AmmoType and AmmoValue to WeaponController.PickupAmmo; AmmoPickupType only
 * goes to the ammo pickup event.
 */
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Adds AmmoValue rounds of AmmoType.
    /// </summary>
    [CreateAssetMenu(fileName = "AmmoPickupData", menuName = "FPS/Pickups/Ammo Pickup Data", order = 0)]
    public class AmmoPickupData : PickupData
    {
        public AmmoPickupType AmmoPickupType => m_AmmoPickupType;
        [SerializeField]
        private AmmoPickupType m_AmmoPickupType = null;

        public AmmoType AmmoType => m_AmmoType;
        [SerializeField]
        private AmmoType m_AmmoType = null;

        /// <summary>
        /// Defaults to 10; unlike the weapon pickup, Pickup.Give passes it on even when zero.
        /// </summary>
        public int AmmoValue => m_AmmoValue;
        [SerializeField]
        private int m_AmmoValue = 10;
    }
}
