/*
 * Reacts to damage and death on a FightLogic or a Hitbox by running a configured list of actions.
 * Awake resolves the references, OnEnable resets each action's spawn-once state and subscribes to
 * the chosen source's events, and OnDisable removes the same subscriptions. Because of this
 * pairing, any number of enable and disable cycles leaves one subscription per event while the
 * handler is enabled. The event source decides whose events are heard, the data source decides
 * whose Health the threshold is checked against, and the event type decides which of the two
 * events runs the actions.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    public class FightLogicHandler : MonoBehaviour
    {
        #region members
        /// <summary>
        /// Hides Component.transform with a field cached in Awake; it is null until Awake runs.
        /// </summary>
        protected new Transform transform;
        #endregion
        #region editor fields
        [SerializeField, GUIColor(0.0f, 1f, 0.0f, 1.0f)]
        FightLogicEventType m_EventType;
        /// <summary>
        /// Only used for OnDamageTaken. When enabled, damage runs the actions only once health is
        /// at or below m_HealthTreshold: a threshold of 30 fires at 30 or 12 but not at 45.
        /// </summary>
        [SerializeField, ShowIf(nameof(m_EventType), FightLogicEventType.OnDamageTaken)]
        bool m_UseHealthTreshold;
        [SerializeField, ShowIf(nameof(m_EventType), FightLogicEventType.OnDamageTaken), ShowIf(nameof(m_UseHealthTreshold))]
        int m_HealthTreshold;
        [SerializeField, GUIColor(1f, 0.0f, 0.0f, 1.0f)]
        int m_DamageTresholdTodo;
        [SerializeField, LabelText("Actions")]
        List<FightLogicHandlerActionManager> m_ActionList = new List<FightLogicHandlerActionManager>();
        /// <summary>
        /// With a source other than This or Hitbox, nothing is subscribed, so no event ever reaches
        /// the handler.
        /// </summary>
        [SerializeField]
        FightLogicHandlerDataSource m_EventSource = default;
        [SerializeField]
        FightLogicHandlerDataSource m_DataSource = default;
        [SerializeField]
        FightLogic m_FightLogic = default;
        [SerializeField]
        Hitbox m_Hitbox = default;
        #endregion

        #region unity messages
        public virtual void Awake()
        {
            transform = gameObject.transform;
            // Only fills m_FightLogic from the same GameObject when the event source is This. It
            // warns even when GetComponent finds one. The "== null" check uses Unity's overloaded
            // null test, so a destroyed or missing reference is caught too.
            if (m_EventSource == FightLogicHandlerDataSource.This && m_FightLogic == null)
            {
                m_FightLogic = GetComponent<FightLogic>();
                Debug.LogWarning(gameObject.name + ": FightLogicHandler has no fight logic linked");
                return;
            }
            if (m_EventSource == FightLogicHandlerDataSource.Hitbox && m_Hitbox == null)
            {
                Debug.LogWarning(gameObject.name + ": FightLogicHandler has no hitbox linked");
            }
        }
        public virtual void OnEnable()
        {
            // A re-enabled (pooled) handler spawns its spawn-once prefabs again.
            foreach (var action in m_ActionList)
            {
                action.ResetSpawned();
            }
            // Awake runs before OnEnable, so the reference resolved there is already in place.
            // OnDisable must mirror these exact subscriptions so the same delegates are removed.
            if (m_EventSource == FightLogicHandlerDataSource.This)
            {
                m_FightLogic.DeathEvent += DeathEvent;
                m_FightLogic.DamageTakenEvent += DamageTakenEvent;
            }
            if (m_EventSource == FightLogicHandlerDataSource.Hitbox)
            {
                m_Hitbox.DamageTakenEvent += DamageTakenEvent;
                m_Hitbox.DeathEvent += DeathEvent;
            }
        }
        public virtual void OnDisable()
        {
            if (m_EventSource == FightLogicHandlerDataSource.This)
            {
                m_FightLogic.DeathEvent -= DeathEvent;
                m_FightLogic.DamageTakenEvent -= DamageTakenEvent;
            }
            if (m_EventSource == FightLogicHandlerDataSource.Hitbox)
            {
                m_Hitbox.DamageTakenEvent -= DamageTakenEvent;
                m_Hitbox.DeathEvent -= DeathEvent;
            }
        }
        protected virtual void Start()
        {
        }
        #endregion

        #region eventhandling
        /// <summary>
        /// Damage from either event source is filtered by the data source's health. With a data
        /// source other than This or Hitbox, nothing fires. The damage info itself is not read.
        /// </summary>
        void DamageTakenEvent(DamageInfo damageInfo)
        {
            if (m_EventType == FightLogicEventType.OnDamageTaken)
            {
                if (m_DataSource == FightLogicHandlerDataSource.This)
                {
                    if (!m_UseHealthTreshold || (m_UseHealthTreshold && m_FightLogic.Health <= m_HealthTreshold))
                    {
                        HandleEvent();
                    }
                }
                else if (m_DataSource == FightLogicHandlerDataSource.Hitbox)
                {
                    if (!m_UseHealthTreshold || (m_UseHealthTreshold && m_Hitbox.Health <= m_HealthTreshold))
                    {
                        HandleEvent();
                    }
                }
            }
        }
        /// <summary>
        /// Death ignores the health threshold.
        /// </summary>
        void DeathEvent()
        {
            if (m_EventType == FightLogicEventType.OnDeath)
            {
                HandleEvent();
            }
        }
        #endregion

        #region event actions
        /// <summary>
        /// Actions run in list order, each through its manager's dispatch. Subclasses can override
        /// this to add to or replace that behaviour.
        /// </summary>
        protected virtual void HandleEvent()
        {
            foreach (var action in m_ActionList)
            {
                action.Execute();
            }
        }
        #endregion
    }
}
