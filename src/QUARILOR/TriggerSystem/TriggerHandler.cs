/*
 * Listens to a Trigger's TriggerActionEvent and runs the configured actions whose
 * TriggerActionType matches the event. Toggle and ToggleLocked events are first resolved into
 * Trigger or Reset, or into Lock or Unlock, from the resulting state, using a temporary type that
 * is destroyed after dispatch. Each TriggerHandlerActionManager holds one of every action kind and
 * runs the one named by its TriggerHandlerActionType asset, gated by a lock check. Subscription
 * happens in OnEnable and action setup in Start.
 */
using System.Collections.Generic;

using UnityEngine;
using Sirenix.OdinInspector;

namespace QUARILOR.TriggerSystem {
	public class TriggerHandler : MonoBehaviour {
		/// <summary>
		/// Hides Component.transform with a field cached in Awake.
		/// </summary>
		protected Transform transform;

		[SerializeField] [Required] private Trigger m_Trigger;
		[SerializeField] [GUIColor(0.5f,1,1)] private string m_Description = string.Empty;
		// OverrideTriggerAction
		[SerializeField] private bool m_OverrideTriggerAction = false;
		[ShowIfGroup("OverrideTriggerAction", Value = true, Condition = "m_OverrideTriggerAction")]
		[BoxGroup("OverrideTriggerAction/TriggerAction", showLabel: false)]
		[SerializeField] [GUIColor(0,1,0)] private TriggerActionType m_TriggerAction;
		[BoxGroup("OverrideTriggerAction/TriggerAction", showLabel: false)]
		[SerializeField] [GUIColor(1, 0.5f, 0f)] [ShowIf("m_OverrideLockedCheck")] private bool m_IsTriggerLocked = true;
		[BoxGroup("OverrideTriggerAction/TriggerAction", showLabel: false)]
		[SerializeField] [GUIColor(1, 0.5f, 0f)] [ShowIf("m_TriggerAction")]private bool m_OverrideLockedCheck = false;

		[SerializeField] [LabelText("Actions")] private List<TriggerHandlerActionManager> m_ActionList = new List<TriggerHandlerActionManager>();

		/// <summary>
		/// Unity calls Reset in the editor when the component is added or reset, which prefills the
		/// Trigger from the same GameObject.
		/// </summary>
		private void Reset() {
			m_Trigger = m_Trigger == null ? GetComponent<Trigger>() : m_Trigger;
		}

		private void Awake() {
			transform = base.transform;
			m_Trigger = m_Trigger == null ? GetComponent<Trigger>() : m_Trigger;
		}

		private void OnEnable() {
			// m_Trigger must be set by now, either in the inspector or from a Trigger on the same
			// GameObject found in Awake.
			m_Trigger.TriggerActionEvent += TriggerActionEvent;
		}

		private void OnDisable() {
			m_Trigger.TriggerActionEvent -= TriggerActionEvent;
		}

		private void Start() {
			foreach (TriggerHandlerActionManager manager in m_ActionList) {
				manager.Init();
			} 
		}

		private void TriggerActionEvent(TriggerActionEventInfo eventInfo) {
			TriggerActionType requestedType = eventInfo.TriggerActionType;

			// Handle custom TriggerActions before checking against actionList
			switch (eventInfo.TriggerActionType.name) {
				case TriggerActionType.TYPE_STR_TOGGLE: {
					eventInfo.TriggerActionType = ScriptableObject.CreateInstance<TriggerActionType>();
					eventInfo.TriggerActionType.name = (eventInfo.IsTriggered) ? TriggerActionType.TYPE_STR_TRIGGER : TriggerActionType.TYPE_STR_RESET;
					break;
				}
				case TriggerActionType.TYPE_STR_TOGGLE_LOCKED: {
					eventInfo.TriggerActionType = ScriptableObject.CreateInstance<TriggerActionType>();
					eventInfo.TriggerActionType.name = (eventInfo.IsLocked) ? TriggerActionType.TYPE_STR_LOCK : TriggerActionType.TYPE_STR_UNLOCK;
					break;
				}
			}


			foreach ( TriggerHandlerActionManager manager in m_ActionList) {

				if (m_OverrideTriggerAction == false) {
					// Without the override, these serialized fields serve as scratch for the
					// current manager, so after an event they hold the last manager's values.
					m_TriggerAction = manager.TriggerAction;
					m_OverrideLockedCheck = manager.OverrideLockedCheck;
					m_IsTriggerLocked = manager.IsTriggerLocked;
				}
				
				// Matching is by name, so two distinct assets with the same name both match.
				if (m_TriggerAction.TypeStr != eventInfo.TriggerActionType.TypeStr) {
					continue;
				}

				// If handling the lock action, handle everything
				if (eventInfo.TriggerActionType.name == TriggerActionType.TYPE_STR_LOCK) {
					manager.Execute(eventInfo);
				} else if (!m_OverrideLockedCheck && !eventInfo.IsLocked || m_OverrideLockedCheck && eventInfo.IsLocked == m_IsTriggerLocked) {
					manager.Execute(eventInfo);
				}
			}

			// A type made above for a toggle serves this event alone.
			if (eventInfo.TriggerActionType != requestedType) {
				Destroy(eventInfo.TriggerActionType);
			}
		}
	}

	[System.Serializable]
	public class TriggerHandlerAction {
		public Transform TriggerTransform {
			get; set;
		}

		/// <summary>
		/// The base hooks are empty; subclasses override them and call the base first.
		/// </summary>
		public virtual void Init() {}

		public virtual void Execute() {}
	}

	[System.Serializable]
	public class TriggerHandlerActionManager {
		/// <summary>
		/// The type this manager answers to, and its own lock-check settings that TriggerHandler
		/// copies out unless it overrides them.
		/// </summary>
		[SerializeField] [GUIColor(0,1,0)] private TriggerActionType m_TriggerAction;
		[SerializeField] [GUIColor(1, 0.5f, 0f)] [ShowIfAttribute("m_OverrideLockedCheck")] private bool m_IsTriggerLocked = true;
		[SerializeField] [GUIColor(1, 0.5f, 0f)] [ShowIfAttribute("m_TriggerAction")] private bool m_OverrideLockedCheck = false;

		[SerializeField] [GUIColor(0.5f, 1f, 1f)] private TriggerHandlerActionType m_ActionType;

		#region ActionTypes

		[BoxGroup("Actions", showLabel: false)]
		public const string ACTION_TYPE_STR_REMOTE_TRIGGER = "RemoteTrigger";
		public const string ACTION_TYPE_STR_SET_ACTIVE = "SetActive";
		public const string ACTION_TYPE_STR_PLAY_AUDIO = "PlayAudio";
		public const string ACTION_TYPE_STR_ANIMATION = "Animation";
		public const string ACTION_TYPE_STR_TRANSFORM = "Transform";
        public const string ACTION_TYPE_STR_MATERIAL_ACTION = "MaterialAction";
        /// <summary>
        /// Every manager serializes one of each action kind, but only the one matching
        /// m_ActionTypeStr is shown in the inspector and run.
        /// </summary>
        [SerializeField]
        [Title("RemoteTrigger")]
		[ShowIf("m_ActionTypeStr", ACTION_TYPE_STR_REMOTE_TRIGGER)]
		private RemoteTriggerAction m_RemoteTrigger = new RemoteTriggerAction();

		[SerializeField]
        [Title("SetActive")]
		[ShowIf("m_ActionTypeStr", ACTION_TYPE_STR_SET_ACTIVE)]
		private SetActiveAction m_SetActiveAction = new SetActiveAction();

		[SerializeField]
        [Title("PlayAudio")]
		[ShowIf("m_ActionTypeStr", ACTION_TYPE_STR_PLAY_AUDIO)]
		private TriggerHandlerPlayAudioAction m_PlayAudioAction = new TriggerHandlerPlayAudioAction();
		
		[SerializeField]
        [Title("Animation")]
		[ShowIf("m_ActionTypeStr", ACTION_TYPE_STR_ANIMATION)]
		private AnimationAction m_AnimationAction = new AnimationAction();
		
		[SerializeField]
        [Title("Transform")]
		[ShowIf("m_ActionTypeStr", ACTION_TYPE_STR_TRANSFORM)]
		private TransformAction m_TransformAction = new TransformAction();
		
		[SerializeField]
        [Title("MaterialAction")]
		[ShowIf("m_ActionTypeStr", ACTION_TYPE_STR_MATERIAL_ACTION)]
		private MaterialAction m_MaterialAction = new MaterialAction();
        #endregion ActionTypes

        #region Accessors

        public TriggerActionType TriggerAction {
			get { return m_TriggerAction; }
		}

		// ActionType
		private string m_ActionTypeStr{ get { return m_ActionType == null ? "" : m_ActionType.name; } }
		private TriggerHandlerAction Action {
			get {
				if (m_ActionType != null) {
					switch (m_ActionTypeStr) {
						case (ACTION_TYPE_STR_REMOTE_TRIGGER): { return m_RemoteTrigger; }
						case (ACTION_TYPE_STR_SET_ACTIVE): { return m_SetActiveAction; }
                        case (ACTION_TYPE_STR_PLAY_AUDIO): { return m_PlayAudioAction; }
                        case (ACTION_TYPE_STR_ANIMATION): { return m_AnimationAction; }
						case (ACTION_TYPE_STR_TRANSFORM): { return m_TransformAction; }
                        case (ACTION_TYPE_STR_MATERIAL_ACTION): { return m_MaterialAction; }
                    }
				}
				// Unknown names also select no action.
				return null;
			}
		}
		public bool OverrideLockedCheck {
			get { return m_OverrideLockedCheck; }
		}

		public bool IsTriggerLocked {
			get { return m_IsTriggerLocked; }
		}
		#endregion Accessors

		#region Public

		public void Init() {
			Action?.Init();
		}

		public void Execute(TriggerActionEventInfo eventInfo) {
			Action?.Execute();
		}

		#endregion Public
	}

	[System.Serializable]
	public class AnimationAction : TriggerHandlerAction {
		[SerializeField] private Animator m_Animator;
		[SerializeField] private string m_StateName = "";
		[SerializeField] private float m_Speed = 1f;

		/// <summary>
		/// Sets the animator speed, then cross-fades into the named state with a normalized
		/// transition length of 1.
		/// </summary>
		public override void Execute() {
			base.Execute();
			m_Animator.speed = m_Speed;
			m_Animator.CrossFade(m_StateName, 1);
		}
	}
}
