using FPS.Events;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Pickup in the level. When the player touches it, it gives what its data says and raises the
    /// matching pickup event: error 0 when taken, 1 when the player was already full. A taken
    /// pickup raises PickupEvent and disappears; a refused one stays.
    /// </summary>
    public class Pickup : MonoBehaviour
    {
        [SerializeField]
        private PickupData m_Data = null;

        private bool m_IsTaken;

        public PickupData BaseData => m_Data;

        /// <summary>
        /// Start runs after every OnEnable of the level, so MapController is listening by then.
        /// </summary>
        private void Start()
        {
            EventManager.SpawnEvents.InvokePickupSpawnedEvent(m_Data.PickupType);
        }

        private void OnTriggerEnter(Collider other)
        {
            // The flag stops a second player collider taking it again before it is gone.
            if (m_IsTaken || other.tag != "Player") return;

            if (Give())
            {
                m_IsTaken = true;
                EventManager.PickupEvents._PickupEvent(m_Data);
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Gives the data's contents to the player and raises its typed event. Returns whether
        /// anything was taken.
        /// </summary>
        private bool Give()
        {
            FPSPlayerController player = FPSPlayerController.Instance;
            bool taken = false;

            switch (m_Data)
            {
                case HealthPickupData health:
                    taken = player.FightLogic.RestoreHealth(health.Value, health.Overcharge);
                    EventManager.PickupEvents._HealhPickupEvent(health, taken ? 0 : 1);
                    break;

                case ArmorPickupData armor:
                    taken = player.FightLogic.RestoreArmor(armor.Value, armor.Overcharge);
                    EventManager.PickupEvents._ArmorPickupEvent(armor, taken ? 0 : 1);
                    break;

                case WeaponPickupData weapon:
                    // A weapon already held is refused unless its ammo is taken.
                    taken = WeaponController.Instance.PickupWeapon(weapon.WeaponType);
                    if (weapon.AmmoValue > 0 && WeaponController.Instance.PickupAmmo(weapon.WeaponType, weapon.AmmoValue))
                    {
                        taken = true;
                    }
                    EventManager.PickupEvents._WeaponPickupEvent(weapon, taken ? 0 : 1);
                    break;

                case AmmoPickupData ammo:
                    taken = WeaponController.Instance.PickupAmmo(ammo.AmmoType, ammo.AmmoValue);
                    EventManager.PickupEvents._AmmoPickupEvent(ammo.AmmoPickupType, ammo, taken ? 0 : 1);
                    break;

                case ItemPickupData item:
                    taken = player.PickupItem(item);
                    EventManager.PickupEvents._ItemPickupEvent(item, taken ? 0 : 1);
                    break;
            }

            return taken;
        }
    }
}
