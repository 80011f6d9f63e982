/*
 * Holds an older trigger handler and its serializable settings. TriggerHandlerOLD subscribes to a
 * QUARILOR Trigger while enabled and calls OnTriggerEvent at once or after m_Delay seconds. Unlike
 * the handler in FPS.Triggers, it applies none of the ignore options first. OnTriggerEvent walks
 * m_TriggerActions and reads each action type. TriggerTransformHandler is a plain data holder for
 * a target transform, a translation and a list of positions.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QUARILOR;
using QUARILOR.TriggerSystem;

namespace FPS.TriggersNew
{
    /// <summary>
    /// Has the same name and fields as the options class in FPS.Triggers, but it is a separate type
    /// in this namespace, and the two are not interchangeable.
    /// </summary>
    [System.Serializable]
    public class TriggerHandlerOptions
    {
        public float m_Delay;
        public bool m_IgnoreOnTrigger;
        public bool m_IgnoreOnReset;

        public bool m_IgnoreOnTriggerWhenLocked;
        public bool m_IgnoreOnResetWhenLocked;
    }

    public class TriggerHandlerOLD : MonoBehaviour
    {
        protected Transform transform;
        FPSCharacterController m_CharacterController;
        [SerializeField] TriggerHandlerOptions m_TriggerHandlerOptions = new TriggerHandlerOptions();
        [SerializeField] Trigger m_Trigger;
        [SerializeField] List<TriggerHandlerAction> m_TriggerActions = new List<TriggerHandlerAction>();
        public Transform m_TargetTransform;

        void Awake()
        {
            // Falls back to a Trigger on the same GameObject before OnEnable subscribes to it.
            if (m_Trigger == null)
            {
                m_Trigger = GetComponent<Trigger>();
            }
        }

        void OnEnable()
        {
            m_Trigger.TriggerActionEvent += M_Trigger_TriggerEvent;
        }

        void OnDisable()
        {
            m_Trigger.TriggerActionEvent -= M_Trigger_TriggerEvent;
        }

        void M_Trigger_TriggerEvent(TriggerActionEventInfo eventInfo)
        {
            if (m_TriggerHandlerOptions.m_Delay == 0)
            {
                OnTriggerEvent();
            }
            else
            {
                // A new event cancels a pending delayed call, so only the last of a quick series
                // fires, m_Delay seconds after it arrived.
                StopAllCoroutines();
                StartCoroutine(OnTriggerEventDelayed(m_TriggerHandlerOptions.m_Delay));
            }
        }

        IEnumerator OnTriggerEventDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnTriggerEvent();
        }

        protected virtual void OnTriggerEvent()
        {
            foreach (var triggerAction in this.m_TriggerActions)
            {
                TriggerHandlerActionType actionType = triggerAction.Action;
            }
        }

        protected virtual void OnTriggerEventError()
        {
        }
    }

    [System.Serializable]
    public class TriggerHandlerAction
    {
        [SerializeField] TriggerHandlerActionType m_Action;
        /// <summary>
        /// Odin shows m_TargetTransform in the inspector depending on the value of m_Action.
        /// </summary>
        [ShowIf("m_Action", true)]
        [SerializeField] Transform m_TargetTransform;
        public TriggerHandlerActionType Action => this.m_Action;
    }
    
    [System.Serializable]
    public class TriggerTransformHandler
    {
        public Transform m_TargetTransform;
        public bool m_UseParentAsTarget;
        public bool m_DetachTargetFromParent;


        public Vector3 m_OnTriggerTranslation;
        public bool m_TogglePositions;
        [HideInInspector] public int m_CurrentPositionIndex;

        [HideInInspector] public Vector3 m_StartPosition;
        [HideInInspector] public Vector3 m_EndPosition;
        public Vector3 m_TargetPosition;

        public List<Vector3> m_Positions = new List<Vector3>();
    }
}
