/*
 * Moves the player when its trigger handler fires. The character is placed at the target transform
 * plus a world-space offset, takes the target's rotation, and is then hit with damage equal to
 * half its current health. SetEnabled locks or unlocks the trigger, and the editor gizmo draws a
 * line to the target.
 */
using QUARILOR.TriggerSystem;
using FPS.Audio;
using FPS.Events;
using UnityEngine;

namespace FPS
{
    public class Teleporter : MonoBehaviour
    {
        public Trigger m_Trigger;
        public Triggers.TriggerHandlerEvenOlder m_TriggerHandler;
        public Transform m_Target; // Target transform to teleport to
        public Vector3 m_TargetPositionOffset = Vector3.zero;
        private float m_WarmupTime = 1f;
        private float t_WarmupTimer = 0f;
        private FightLogic m_PlayerFL;

        public void SetEnabled(bool enabled)
        {
            // An enabled teleporter has its trigger unlocked, a disabled one locked.
            m_Trigger.SetLocked(!enabled);
        }

        private void Awake()
        {
            // Requires FPSPlayerController's instance to exist when this Awake runs.
            m_PlayerFL = Singleton<FPSPlayerController>.Instance.FightLogic;
        }

        private void OnEnable()
        {
            m_TriggerHandler.TriggerEvent += M_TriggerHandler_TriggerEvent;
        }

        private void OnDisable()
        {
            m_TriggerHandler.TriggerEvent -= M_TriggerHandler_TriggerEvent;
        }
        
        private void M_TriggerHandler_TriggerEvent()
        {
            Teleport();
        }

        private void Update()
        {
        }

        private void Teleport()
        {
            if(m_Target == null)
            {
                return;
            }

            // The offset is added in world space and is not rotated with the target.
            FPSCharacterController.Instance.transform.position = m_Target.transform.position + m_TargetPositionOffset;
            FPSCharacterController.Instance.transform.rotation = m_Target.transform.rotation;

            // Example: with 80 health the player is attacked for 40. The damage scales with
            // current health rather than being fixed.
            FightLogicHelper.Attack(null, m_PlayerFL, new DamageData(m_PlayerFL.Health * 0.5f, 1f, 1f, 0, 0));
        }

        // Gizmos
        private void OnDrawGizmos()
        {
            if(m_Target != null)
            {
                Gizmos.DrawLine(transform.position, m_Target.position);
            }
        }
    }
}
