/*
 * Drives the first-person hands. The animator plays the Grip state at start, and again whenever a
 * selected weapon supplies its own override controller. SetTargets attaches the left palm to a
 * hand target. The hands follow weapon selection only while this component is enabled.
 */
using UnityEngine;
using RootMotion.FinalIK;
using FPS.Events;

namespace FPS
{
    public class PlayerHands : Singleton<PlayerHands>
    {
        [SerializeField] private CCDIK m_IK;
        [SerializeField] public Animator m_Animator;
        [SerializeField] private Transform m_HandBoneL;
        [SerializeField] private Transform m_HandBoneR;

        public Transform LPalm;
        public Transform m_LHandTarget;
        public Transform m_RHandTarget;

        private void Start()
        {
            this.m_Animator.Play("Grip");
        }

        private void Update()
        {
        }

        private void OnEnable()
        {
            EventManager.WeaponEvents.PlayerWeaponSelected += WeaponEvents_PlayerWeaponSelected;
        }

        private void OnDisable()
        {
            EventManager.WeaponEvents.PlayerWeaponSelected -= WeaponEvents_PlayerWeaponSelected;
        }

        private void OnAnimatorIK(int layerIndex)
        {
        }

        private void WeaponEvents_PlayerWeaponSelected(Weapon weapon)
        {
            // Weapons without a hands animator keep the current controller.
            if (weapon.m_HandsAnimator != null)
            {
                SetAnimator(weapon.m_HandsAnimator);
            }
        }

        public void SetTargets(PlayerHandTargets targetsL)
        {
            SetTargets(targetsL.m_Palm, null);
        }

        public void SetAnimator(AnimatorOverrideController animator)
        {
            // Assigning a new controller resets the animator's state, so Grip is played again
            // right after.
            this.m_Animator.runtimeAnimatorController = animator;
            this.m_Animator.Play("Grip");
        }

        public void SetTargets(Transform handPosL, Transform handPosR)
        {
            if (handPosL == null) { return; }

            this.LPalm.transform.position = handPosL.position;
            this.LPalm.transform.rotation = handPosL.rotation;
            // The palm is placed on the target before reparenting. Assigning parent keeps the
            // world pose, so the palm sits exactly on the target and then moves with it.
            this.LPalm.transform.parent = handPosL;
        }
    }
}
