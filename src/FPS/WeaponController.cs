/*
 * Owns the player's weapons and ammo pools. Awake initialises every serialized slot and pool and
 * indexes them by WeaponType and AmmoType, Start unlocks the starting weapon, and a call delayed
 * by one second equips it. Input events drive switching, by number key or by cycling, and every
 * switch goes through the WeaponSlot overload of ActivateWeapon, which checks the lock and records
 * the slot after the Weapon overload swaps the active objects and raises the selection event. The
 * pickup methods unlock slots or top up pools found through the dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using QUARILOR;
using QUARILOR.InputSystem;
using Sirenix.OdinInspector;
using UnityEngine;
using FPS.Events;

namespace FPS
{
    public class WeaponController : Singleton<WeaponController>
    {
        [SerializeField]
        private WeaponType m_StartingWeapon;

        [SerializeField, ReadOnly]
        private WeaponSlot m_ActiveWeaponSlot;

        [SerializeField, ReadOnly]
        private Weapon m_ActiveWeapon;

        [SerializeField, LabelText("Weapon Slots")]
        private List<WeaponSlot> m_WeaponSlotList = new List<WeaponSlot>();

        /// <summary>
        /// Rebuilt in Awake from m_WeaponSlotList, and its enumeration order is the order that
        /// CycleWeapons walks.
        /// </summary>
        private Dictionary<WeaponType, WeaponSlot> m_WeaponSlotDict = new Dictionary<WeaponType, WeaponSlot>();

        [SerializeField, LabelText("Ammo Pools")]
        private List<AmmoPool> m_AmmoPoolList = new List<AmmoPool>();

        private Dictionary<AmmoType, AmmoPool> m_AmmoPoolDict = new Dictionary<AmmoType, AmmoPool>();


        [Title("todo")]
        public bool m_GrenadeThrown;
        public Explosive grenade;
        public WeaponSlot m_MeleeWeaponSlot;
        public Weapon m_MeleeWeapon;

        /// <summary>
        /// Both roots come from the FPSCharacterController singleton, which must exist whenever a
        /// WeaponSlot is initialised.
        /// </summary>
        public Transform WeaponRoot
            => Singleton<FPSCharacterController>.Instance.WeaponRootAnimated;
        public Transform WeaponRootStatic
            => Singleton<FPSCharacterController>.Instance.WeaponRoot;

        public Dictionary<WeaponType, WeaponSlot> WeaponSlotDict => m_WeaponSlotDict;
        private bool GetWeaponSlot(WeaponType weaponType, out WeaponSlot weaponSlot)
        {
            // A missing key and a key stored with a null slot both return false.
            weaponSlot = m_WeaponSlotDict.ContainsKey(weaponType) ? m_WeaponSlotDict[weaponType] : null;
            return weaponSlot != null;
        }

        public Dictionary<AmmoType, AmmoPool> AmmoPoolDict => m_AmmoPoolDict;
        public bool GetAmmoPool(AmmoType ammoType, out AmmoPool ammoPool)
        {
            ammoPool = m_AmmoPoolDict.ContainsKey(ammoType) ? m_AmmoPoolDict[ammoType] : null;
            return ammoPool != null;
        }


        public WeaponSlot ActiveWeaponSlot { get => m_ActiveWeaponSlot; }
        public Weapon ActiveWeapon { get => m_ActiveWeapon; }

        /// <summary>
        /// Stored and exposed here, starting at 1; nothing in this class reads it.
        /// </summary>
        public float DamageMultiplier
        {
            get => m_DamageMultiplier;
            set => m_DamageMultiplier = value;
        }
        [SerializeField] private float m_DamageMultiplier = 1;



        //-------------------------------------------------------------------------------------------
        private void Awake()
        {
            // Pools are initialised before indexing, so the dictionary only holds pools that have
            // already been through Init.
            foreach (AmmoPool ammoPool in m_AmmoPoolList)
            {
                ammoPool.Init();
            }

            // ToDictionary throws if two pools share an AmmoType, which aborts the rest of Awake.
            m_AmmoPoolDict = m_AmmoPoolList.ToDictionary(i => i.AmmoType, x => x);


            // Slots must be initialised first, because Init creates the Weapon instance that the
            // next ToDictionary reads its WeaponType from.
            foreach (WeaponSlot weaponSlot in m_WeaponSlotList)
            {
                weaponSlot.Init();
            }

            m_WeaponSlotDict = m_WeaponSlotList.ToDictionary(i => i.Weapon.WeaponType, x => x);
        }

        private void Start()
        {
            if (GetWeaponSlot(m_StartingWeapon, out WeaponSlot weaponSlot))
            {
                weaponSlot.Unlock();
            }

            // Activation is deferred by one second through Invoke; until LateStart runs, no weapon
            // is active and CycleWeapons returns at once.
            Invoke(nameof(LateStart), 1f);
        }
        private void LateStart()
        {
            ActivateWeapon(m_StartingWeapon);
        }

        private void OnEnable()
        {
            InputController.InputEvent += InputController_InputEvent;
            InputController.ButtonPressedEvent += InputController_ButtonPressedEvent;
            InputController.AnyKeyDownEvent += InputController_AnyKeyDownEvent;
        }
        private void OnDisable()
        {
            InputController.InputEvent -= InputController_InputEvent;
            InputController.ButtonPressedEvent -= InputController_ButtonPressedEvent;
            InputController.AnyKeyDownEvent -= InputController_AnyKeyDownEvent;
        }

        private void InputController_InputEvent(InputInfo inputInfo)
        {
        }
        private void InputController_ButtonPressedEvent(InputInfo inputInfo)
        {
            switch (inputInfo.InputActionType)
            {
                case InputActionType.Interact:
                    break;
                case InputActionType.CycleWeapon:
                    // An axis value of exactly zero counts as forward.
                    if (inputInfo.AxisValue >= 0f)
                    {
                        CycleWeapons(true);
                    }
                    else
                    {
                        CycleWeapons(false);
                    }

                    break;
            }
        }
        private void InputController_AnyKeyDownEvent(string inputString)
        {
            foreach (var slot in m_WeaponSlotDict.Values)
            {
                // Matches by enum name, so input "3" selects the first slot whose KeyCode is
                // Alpha3, and ActivateWeapon can still refuse that slot.
                if (string.Compare(slot.KeyCode.ToString(), "Alpha" + inputString) == 0)
                {
                    ActivateWeapon(slot);
                    break;
                }
            }
        }

        //-------------------------------------------------------------------------------------------
        private void CycleWeapons(bool forward = true)
        {
            if (m_ActiveWeaponSlot == null)
            {
                return;
            }

            // The slot's Index is treated as a position in the dictionary's enumeration order and
            // clamped into range before stepping.
            int currWeaponIndex = m_ActiveWeaponSlot.Index;
            currWeaponIndex = Mathf.Clamp(currWeaponIndex, 0, m_WeaponSlotDict.Count - 1);


            int nextWeaponIndex = forward ? currWeaponIndex + 1 : currWeaponIndex - 1;
            // At most Count candidates are tried, wrapping at each end. With three slots, stepping
            // forward from index 2 tries 0, then 1, then 2, and that last one is the active
            // weapon, which ActivateWeapon rejects, so a lone unlocked slot leaves the selection
            // unchanged.
            for (int i = 0; i < m_WeaponSlotDict.Count; i++)
            {
                if (forward)
                {
                    if (nextWeaponIndex >= m_WeaponSlotDict.Count)
                    {
                        nextWeaponIndex = 0;
                    }
                }
                else
                {
                    if (nextWeaponIndex < 0)
                    {
                        nextWeaponIndex = m_WeaponSlotDict.Count - 1;
                    }
                }

                var slot = m_WeaponSlotDict.Values.ElementAt(nextWeaponIndex);
                if (ActivateWeapon(slot))
                {
                    break;
                }
                else
                {
                    nextWeaponIndex = forward ? nextWeaponIndex + 1 : nextWeaponIndex - 1;
                }
            }
        }

        /// <summary>
        /// Swaps the active Weapon object and raises the selection event but leaves
        /// m_ActiveWeaponSlot alone; the WeaponSlot overload updates that field only when this
        /// returns true.
        /// </summary>
        private bool ActivateWeapon(Weapon weapon)
        {
            // Picking the current type again, or having a current weapon that refuses to
            // deactivate, keeps the active weapon in place and returns false.
            if (m_ActiveWeapon != null)
            {
                if (m_ActiveWeapon.WeaponType == weapon.WeaponType)
                {
                    Debug.LogWarning($"Weapon [{m_ActiveWeapon.WeaponType.name}] already active");
                    return false;
                }

                if (!m_ActiveWeapon.SetActive(false))
                {
                    Debug.LogWarning($"Cannot deactivate weapon [{m_ActiveWeapon.WeaponType.name}]");
                    return false;
                }
            }

            m_ActiveWeapon = weapon;
            // The return value of SetActive(true) is ignored, and the swap counts as done whatever
            // it reports.
            m_ActiveWeapon.SetActive(true);
            Debug.Log($"Weapon activated [{m_ActiveWeapon.WeaponType.name}]");

            Events.EventManager.WeaponEvents._PlayerWeaponSelected(m_ActiveWeapon);

            return true;
        }
        private bool ActivateWeapon(WeaponType weaponType)
        {
            if (GetWeaponSlot(weaponType, out WeaponSlot weaponSlot))
            {
                return ActivateWeapon(weaponSlot);
            }

            return false;
        }
        private bool ActivateWeapon(WeaponSlot weaponSlot)
        {
            if (!weaponSlot.IsUnlocked)
            {
                Debug.LogWarning($"WeaponSlot [{weaponSlot.Weapon.WeaponType.name}] is locked");
                return false;
            }

            if (ActivateWeapon(weaponSlot.Weapon))
            {
                // weaponSlot was already dereferenced above, so the assignment expression is
                // non-null and this returns true.
                return (m_ActiveWeaponSlot = weaponSlot) != null;
            }

            return false;
        }

        //------------------------------------------------------------
        public delegate void WeaponPickupEventHandler(WeaponType weaponType, int error);
        /// <summary>
        /// Returns false for unknown or already unlocked types; otherwise it unlocks the slot,
        /// tries to equip it, and returns true whatever that activation gives.
        /// </summary>
        public bool PickupWeapon(WeaponType weaponType)
        {
            WeaponSlot weaponSlot = null;
            if (GetWeaponSlot(weaponType, out weaponSlot))
            {
                if (weaponSlot.IsUnlocked)
                {
                    return false;
                }

                weaponSlot.Unlock();
                ActivateWeapon(weaponSlot);

                return true;
            }

            return false;
        }

        public delegate void PickupAmmoEventHandler(AmmoType ammoType, int amount, int error);
        public bool PickupAmmo(AmmoType ammoType, int amount)
        {
            AmmoPool ammoPool = null;
            if (GetAmmoPool(ammoType, out ammoPool))
            {
                // Only a pool that is exactly full is refused; any amount, including zero or a
                // negative value, is passed on to AddAmmo.
                if (ammoPool.CurrentAmount == ammoPool.AmountMax)
                {
                    return false;
                }

                ammoPool.AddAmmo(amount);

                return true;
            }

            return false;
        }
        public bool PickupAmmo(WeaponType weaponType, int amount)
        {
            // Short-circuits to false when the type has no slot; otherwise it routes to the pool
            // named by the weapon's data.
            return GetWeaponSlot(weaponType, out WeaponSlot weaponSlot) &&
                PickupAmmo(weaponSlot.Weapon.Data.AmmoType, amount);
        }

        /// <summary>
        /// Unlocks every slot without equipping any of them.
        /// </summary>
        public void UnlockAllWeapons()
        {
            foreach (var weaponSlot in m_WeaponSlotList)
            {
                weaponSlot.Unlock();
            }
        }
        public void RefillAllAmmo()
        {
            foreach (AmmoPool ammoPool in m_AmmoPoolList)
            {
                ammoPool.AddAmmoMax();
            }
        }
    }
}
