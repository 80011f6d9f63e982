/*
 * Reacts to a QUARILOR Trigger's action events. TriggerHandlerEvenOlder drops event kinds its
 * options say to ignore, then raises TriggerEvent through the virtual OnTriggerEvent, either at
 * once or after m_Delay seconds. Subclasses override OnTriggerEvent to add their own effect and
 * call the base to keep the event. TriggerHandlerOptions holds these choices for editing in the
 * inspector. TriggerHandlerEventParams pairs a trigger action with an init flag.
 */
using System.Collections;
using UnityEngine;

namespace FPS.Triggers
{
    [System.Serializable]
    public class TriggerHandlerOptions
    {
        public float m_Delay;
        public bool m_IgnoreOnTrigger;
        public bool m_IgnoreOnReset;

        public bool m_IgnoreOnTriggerWhenLocked;
        public bool m_IgnoreOnResetWhenLocked;
    }

    public class TriggerHandlerEventParams
    {
        public bool IsInit { get; set; }
        public QUARILOR.TriggerSystem.TriggerAction TriggerAction { get; set; }
        /// <summary>
        /// Shorthand for a non-init event, with IsInit set to false.
        /// </summary>
        public TriggerHandlerEventParams(QUARILOR.TriggerSystem.TriggerAction triggerAction) : this(false, triggerAction)
        {
        }
        public TriggerHandlerEventParams(bool isInit, QUARILOR.TriggerSystem.TriggerAction triggerAction)
        {
            this.IsInit = isInit;
            this.TriggerAction = triggerAction;
        }
    }

    public class TriggerHandlerEvenOlder : MonoBehaviour
    {
        public delegate void TriggerEventHandler();
        public delegate void TriggerHandlerEventHandler(TriggerHandlerEventParams eventParams);

        public event TriggerEventHandler TriggerEvent = null;
        public event TriggerHandlerEventHandler TriggerHandlerEvent = null;

        /// <summary>
        /// Hides the inherited transform property with a field that stays null until Awake sets it.
        /// </summary>
        protected Transform transform;
        FPSCharacterController m_CharacterController;
        public TriggerHandlerOptions m_TriggerHandlerOptions = new TriggerHandlerOptions();
        public QUARILOR.TriggerSystem.Trigger m_Trigger;

        public bool m_TriggerAtStart;

        protected virtual void Awake()
        {
            this.transform = this.gameObject.transform;
            this.m_CharacterController = FPSCharacterController.Instance;
            // Falls back to a Trigger on the same GameObject. Awake runs before OnEnable, so the
            // subscription there sees this value.
            if (m_Trigger == null)
            {
                m_Trigger = GetComponent<QUARILOR.TriggerSystem.Trigger>();
            }
        }

        protected virtual void Start()
        {
        }

        void OnEnable()
        {
            m_Trigger.TriggerActionEvent += M_Trigger_TriggerEvent;
        }

        void OnDisable()
        {
            m_Trigger.TriggerActionEvent -= M_Trigger_TriggerEvent;
        }

        void M_Trigger_TriggerEvent(QUARILOR.TriggerSystem.TriggerActionEventInfo eventInfo)
        {
            // An event of an ignored kind (trigger or reset, either always or while locked) runs
            // nothing.
            string type = eventInfo.TriggerActionType.TypeStr;
            TriggerHandlerOptions options = this.m_TriggerHandlerOptions;
            if ((type == QUARILOR.TriggerSystem.TriggerActionType.TYPE_STR_TRIGGER
                    && (options.m_IgnoreOnTrigger || (eventInfo.IsLocked && options.m_IgnoreOnTriggerWhenLocked)))
                || (type == QUARILOR.TriggerSystem.TriggerActionType.TYPE_STR_RESET
                    && (options.m_IgnoreOnReset || (eventInfo.IsLocked && options.m_IgnoreOnResetWhenLocked))))
            {
                return;
            }

            // Only a delay of exactly 0 fires in the same call; any other value goes through a
            // coroutine.
            if (this.m_TriggerHandlerOptions.m_Delay == 0f)
            {
                OnTriggerEvent();
            }
            else
            {
                // Stopping earlier waits makes repeated events restart the delay. With m_Delay 2
                // and events at 0 s and 1 s, OnTriggerEvent runs once, at 3 s. This also stops
                // every other coroutine on this component.
                this.StopAllCoroutines();
                this.StartCoroutine(OnTriggerEventDelayed(this.m_TriggerHandlerOptions.m_Delay));
            }
        }

        IEnumerator OnTriggerEventDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnTriggerEvent();
        }

        protected virtual void OnTriggerEvent()
        {
            TriggerEvent?.Invoke();
        }

        protected virtual void OnTriggerEventError()
        {
        }

        protected virtual void Update()
        {

        }
    }
}
