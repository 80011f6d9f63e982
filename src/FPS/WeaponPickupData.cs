using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Unlocks the weapon of WeaponType, and adds AmmoValue rounds to that weapon's ammo.
    /// </summary>
    [CreateAssetMenu(fileName = "WeaponPickupData", menuName = "FPS/Pickups/Weapon Pickup Data", order = 0)]
    public class WeaponPickupData : PickupData
    {
        public WeaponType WeaponType => m_WeaponType;
        [SerializeField]
        private WeaponType m_WeaponType = null;

        public int AmmoValue => m_AmmoValue;
        [SerializeField]
        private int m_AmmoValue = 0;
    }
}
