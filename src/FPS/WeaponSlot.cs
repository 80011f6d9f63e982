/*
 * Pairs a weapon prefab with a number key and keeps, on the asset itself, the spawned Weapon
 * instance, its list position and an unlocked flag. Init spawns the weapon under the controller's
 * weapon root and hides it, while Unlock only sets the flag.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS
{
    [CreateAssetMenu(fileName = "WeaponSlot", menuName = "FPS/Weapon Controller/Weapon Slot", order = 0)]
    public class WeaponSlot : ScriptableObject
    {
        [SerializeField]
        private Weapon m_WeaponPrefab;
        public Weapon WeaponPrefab => m_WeaponPrefab;

        [SerializeField]
        private KeyCode m_KeyCode = KeyCode.Alpha0;
        public KeyCode KeyCode => m_KeyCode;

        [SerializeField, ReadOnly]
        private Weapon m_Weapon;
        public Weapon Weapon => m_Weapon;

        [SerializeField]
        private int m_Index;
        public int Index { get => m_Index; set => m_Index = value; }


        [SerializeField, ReadOnly]
        private bool m_IsUnlocked;
        public bool IsUnlocked => m_IsUnlocked;

        //-------------------------------------------------------------------------------------------
        public void Init()
        {
            // Every Init relocks the slot, so the unlocked state does not carry across Init calls
            // even though the asset holds it.
            m_IsUnlocked = false;

            m_Weapon = Instantiate(m_WeaponPrefab);

            // Position and Rotation
            m_Weapon.transform.SetPositionAndRotation(
                        WeaponController.Instance.WeaponRoot.position,
                        Quaternion.identity);
            // The weapon is placed at the root's world position with identity world rotation
            // before parenting, so it keeps that world pose under the root.
            m_Weapon.transform.parent = WeaponController.Instance.WeaponRoot;

            m_Weapon.SetActive(false);
        }

        //-------------------------------------------------------------------------------------------
        public bool Unlock()
        {
            m_IsUnlocked = true;

            return true;
        }
    }
}
