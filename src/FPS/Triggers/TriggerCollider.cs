/*
 * Forwards this object's trigger enter and exit callbacks to a QUARILOR Trigger, filtered by
 * m_CollisionType: All passes both, OnEnter passes only entries and OnExit only exits.
 */
using UnityEngine;

namespace FPS.Triggers
{
    public class TriggerCollider : MonoBehaviour
    {
        public enum TriggerColliderType
        {
            All,
            OnEnter,
            OnExit
        }

        public QUARILOR.TriggerSystem.Trigger m_Trigger;
        public TriggerColliderType m_CollisionType;

        void Awake()
        {
            // Forces the collider on this GameObject into trigger mode so the callbacks below
            // fire; a Collider component is required here.
            this.gameObject.GetComponent<Collider>().isTrigger = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (this.m_CollisionType == TriggerColliderType.All || this.m_CollisionType == TriggerColliderType.OnEnter)
            {
                m_Trigger.OnTriggerEnter(other);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (this.m_CollisionType == TriggerColliderType.All || this.m_CollisionType == TriggerColliderType.OnExit)
            {
                m_Trigger.OnTriggerExit(other);
            }
        }
    }
}
