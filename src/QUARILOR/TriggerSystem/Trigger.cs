/*
 * A trigger volume that tracks Player- and Enemy-tagged objects inside its collider and turns
 * entering, leaving and Interact presses into lists of TriggerActions. Every action goes through
 * CallTriggerAction, which checks the required item, may defer the action by its delay in a
 * coroutine, updates the triggered and locked flags by the action type's name, and raises
 * TriggerActionEvent with the resulting state. Enter actions run only for the first agent in, and
 * exit actions only once the last one leaves. Destroyed agents are pruned on each enter and exit,
 * and once a second by a coroutine started in OnEnable.
 */
using System.Collections;
using System.Collections.Generic;
using FPS;
using QUARILOR.InputSystem;

using UnityEngine;
using UnityEngine.AI;
using Sirenix.OdinInspector;
using QUARILOR.TextManager;

namespace QUARILOR.TriggerSystem {
	[System.Serializable]
	public class TriggerOptions {
		public bool m_LockOnTrigger = false;
	}
		
	public class Trigger : MonoBehaviour {

		#region Event Data

		// TriggerActionEvent 
		public event TriggerActionEventHandler TriggerActionEvent;
		public delegate void TriggerActionEventHandler(TriggerActionEventInfo eventInfo);

		#endregion Event Data

		#region Serialized Data

		/// <summary>
		/// Not serialized, so Awake fills it from the collider on the same GameObject; SetEnabled
		/// switches it along with m_IsEnabled.
		/// </summary>
		private Collider m_Collider;
		[SerializeField] private bool m_DetachFromParent = false;
		/// <summary>
		/// When set, the agent that first enters an empty trigger is parented to it, and released
		/// again when it leaves.
		/// </summary>
		[SerializeField] private bool m_CatchAgent = false;
		[SerializeField] private bool m_IsEnabled = true;

		// OPTIONS
		[SerializeField] private bool m_StopPendingActionsOnEnter = true;
		[SerializeField] private bool m_StopPendingActionsOnExit = true;
		[SerializeField] private bool m_StopPendingActionsOnPress = true;

		// STATE
		[SerializeField] [GUIColor(1,0,0)] private bool m_IsLocked = false;
		[SerializeField] [GUIColor(0,1,0)] private bool m_IsTriggered = false;
		[SerializeField] private bool m_RequiresItem = false;
		/// <summary>
		/// Checked against the player's inventory every time an action is called.
		/// </summary>
		[SerializeField] [EnableIf("m_RequiresItem")] [Required] private ItemType m_Item;

		[Header("Actions")]

		[SerializeField] [GUIColor(0.5f,1,0.5f)] private List<TriggerAction> m_OnEnterActions = new List<TriggerAction>();
		[SerializeField] [GUIColor(0.5f,1,1)] private List<TriggerAction> m_OnExitActions = new List<TriggerAction>();
		[SerializeField] [GUIColor(1,0.5f,1f)] private List<TriggerAction> m_OnPressActions = new List<TriggerAction>();

		/// <summary>
		/// Set when the first agent enters, and cleared only when the list is empty after an exit.
		/// </summary>
		[SerializeField] [ReadOnly] private bool m_IsAgentInside;
		[SerializeField] [ReadOnly] [GUIColor(1,0,0)] private List<GameObject> m_AgentsInsideList = new List<GameObject>();
		[SerializeField] [ReadOnly] [GUIColor(1,0,0)] private int m_AgentInsideCount { get { return m_AgentsInsideList.Count; } }
		private Coroutine m_CheckAgentsCoroutine;

		// NAVMAPOBSTACLE
		[SerializeField] private NavMeshObstacle m_NavMeshObstacle;

		#endregion Public Data

		#region Accessors

		public bool IsEnabled {
			get { return m_IsEnabled; }
		}

		public bool IsLocked {
			get { return m_IsLocked; }
		}

		public bool IsTriggered {
			get { return m_IsTriggered; }
		}

		public void SetEnabled(bool enabled = true) {
			m_IsEnabled = enabled;
			m_Collider.enabled = enabled;
		}

		public void SetLocked(bool locked = false) {
			m_IsLocked = locked;
		}

		public bool IsAgentInside {
			get { return m_IsAgentInside; }
		}

		#endregion Accessors

		#region MonoBehaviour

		protected virtual void Awake() {
			// A collider that is already assigned is kept. The collider is forced into trigger
			// mode so OnTriggerEnter and OnTriggerExit fire instead of solid collisions.
			m_Collider = m_Collider == null ? GetComponent<Collider>() : m_Collider;
			if (m_Collider != null) {
				m_Collider.isTrigger = true;
			}

			if (m_DetachFromParent) {
				// Unparenting keeps the world position, so the trigger stops following its former
				// parent.
				transform.parent = null;
			}
		}

		protected virtual void Start() {
			SetLocked(m_IsLocked);

			// A locked or item-gated trigger turns on its NavMeshObstacle so nav agents path
			// around it, and an open one turns it off. This is decided once, here.
			if (m_IsLocked == true || m_RequiresItem == true) {
				if (m_NavMeshObstacle != null) {
					m_NavMeshObstacle.enabled = true;
				}
			}
			else {
				if (m_NavMeshObstacle != null) {
					m_NavMeshObstacle.enabled = false;
				}	
			}
		}

		private void InputController_ButtonPressedEvent(InputInfo inputInfo) {
			// Presses count only when the input matches Interact and a live Player-tagged object
			// is in the list. Enemies inside don't enable presses.
			if (!inputInfo.Equals(InputActionType.Interact) || !m_AgentsInsideList.Exists(agent => agent != null && agent.tag == "Player")) {
				return;
			}

			if (m_StopPendingActionsOnPress) {
				StopAllCoroutines();
			}

			// No lock check happens here; CallTriggerAction decides what each action does while
			// locked.
			foreach (TriggerAction action in m_OnPressActions) {
				CallTriggerAction(action);
			}
		}

		private void OnEnable() {
			// Subscribing here and unsubscribing in OnDisable makes a disabled trigger ignore
			// input. The coroutine handle is kept so OnDisable can stop it.
			InputController.ButtonPressedEvent += InputController_ButtonPressedEvent;
			m_CheckAgentsCoroutine = StartCoroutine(CheckAgentsInsideList());
		}

		private void OnDisable() {
			InputController.ButtonPressedEvent -= InputController_ButtonPressedEvent;
			StopCoroutine(m_CheckAgentsCoroutine);
		}

		private IEnumerator CheckAgentsInsideList() {
			while (true) {
				// The loop goes back to front so RemoveAt doesn't skip the entry after a removed
				// one. `== null` is true for destroyed GameObjects, so agents destroyed inside,
				// which may get no exit callback, are dropped.
				for (int i = m_AgentsInsideList.Count - 1; i >= 0; i--) {
					if (m_AgentsInsideList[i] == null) {
						m_AgentsInsideList.RemoveAt(i);
					}
				}
				yield return new WaitForSeconds(1f);
			}
		}

		#endregion MonoBehaviour

		#region Physics Triggers

		public void OnTriggerEnter(Collider other) {
			// string.Compare returns 0 on a match, so anything that is neither Player nor Enemy is
			// ignored. An Enemy is also ignored while the trigger is locked or needs an item, so
			// it can't open it.
			if (string.Compare(other.tag, "Player")!=0  && string.Compare(other.tag, "Enemy")!=0) {
				return;
			} else if (string.Compare(other.tag, "Player")!=0) {
				if (m_IsLocked == true || m_RequiresItem == true) {
					return;
				}
			}

			// Pruning before adding keeps destroyed entries from inflating the count.
			for (int i = m_AgentsInsideList.Count - 1; i >= 0; i--) {
				if (m_AgentsInsideList[i] == null) {
					m_AgentsInsideList.RemoveAt(i);
				}
			}

            // Each object is listed once, even if OnTriggerEnter fires for it again.
            if (!m_AgentsInsideList.Contains(other.gameObject)) {
                m_AgentsInsideList.Add(other.gameObject);
            }

            // Later arrivals are recorded but fire no enter actions and aren't caught.
            if (m_IsAgentInside) {
	            return;
            }

			m_IsAgentInside = true;

			if (m_CatchAgent) {
				other.transform.parent = transform;
			}

			if (m_OnEnterActions.Count == 0) {
				return;
			}
				
			if (m_StopPendingActionsOnEnter) {
				StopAllCoroutines();
			}

			foreach (TriggerAction action in m_OnEnterActions) {
				// While locked, every enter action except Unlock shows "Locked" but is still
				// called. For Trigger, Reset and Toggle the state then stays unchanged, though the
				// event is still raised unless Trigger or Reset finds nothing to do.
				if (m_IsLocked == true && action.ActionType.TypeStr != TriggerActionType.TYPE_STR_UNLOCK) {
					UIController.Instance.ScreenMessage("Locked", 5f);
				}
				CallTriggerAction(action);
			}
		}

		public void OnTriggerExit(Collider other) {
			if (string.Compare(other.tag, "Player") != 0 && string.Compare(other.tag, "Enemy") != 0) {
				return;
			}

			for (int i = m_AgentsInsideList.Count - 1; i >= 0; i--) {
				if (m_AgentsInsideList[i] == null) {
					m_AgentsInsideList.RemoveAt(i);
				}
			}

			// Remove does nothing for an object that was never added, such as an Enemy skipped on
			// entry.
			m_AgentsInsideList.Remove(other.gameObject);
			// A caught agent is let go as it leaves, even while others stay inside.
			if (m_CatchAgent && other.transform.parent == transform) {
				other.transform.parent = null;
			}

			// For example, with two players inside, the first one leaving only updates the list;
			// exit actions wait for the second.
			if (m_AgentInsideCount > 0) {
				return;
			}

			m_IsAgentInside = false;

			if (m_OnExitActions.Count == 0) {
				return;
			}

			// An Enemy leaving a locked or item-gated trigger runs no exit actions, which mirrors
			// the entry rule.
			if (string.Compare(other.tag, "Player") != 0) {
				if (m_IsLocked == true || m_RequiresItem == true) {
					return;
				}
			}

			if (m_StopPendingActionsOnExit) {
				StopAllCoroutines();
			}

			foreach (TriggerAction action in m_OnExitActions) {
				CallTriggerAction(action);
			}
		}

		#endregion Physics Triggers

		#region Public

		/// <summary>
		/// The later call passes zero delay, so it runs right away after repeating the null and
		/// item checks.
		/// </summary>
		private IEnumerator CallTriggerActionDelayed(TriggerAction action, float delay) {
			yield return new WaitForSeconds(delay);
			CallTriggerAction(action, 0);
		}

		/// <summary>
		/// Entry point for other components; it honours the action's own delay.
		/// </summary>
		public void CallTriggerActionRemote(TriggerAction action) {
			CallTriggerAction(action, action.Delay);
		}

		private void CallTriggerAction(TriggerAction action) {
			CallTriggerAction(action, action.Delay);
		}

		private void CallTriggerAction(TriggerAction action, float delay) {
			if (action == null ) {
                Debug.LogError(gameObject.name + ": Trigger action is null");
                return;
            }
            if (action.ActionType == null) {
                Debug.LogError(gameObject.name + ": Trigger action type is null");
                return;
            }

			// The item check runs before any delay, so a missing item shows its message at once
			// and schedules nothing. Having the item unlocks the trigger for good.
			if (m_RequiresItem) {
				if (HasRequiredItem()) {
					SetLocked(false);
				} else {
					UIController.Instance.ScreenMessage(TextManagerGS.Get( m_Item.name) + " required", 5);
					return;
				}
			}
			
			// For example, an action with Delay 2 waits 2 s in a coroutine, then comes back with
			// delay 0. A later enter, exit or press with its stop flag set cancels it.
			if (delay > 0f) {
				StartCoroutine(CallTriggerActionDelayed(action, delay));
				return;
			}

			TriggerActionEventInfo eventInfo = new TriggerActionEventInfo();
			eventInfo.TriggerActionType = action.ActionType;

			// Parse Action
			switch (action.ActionType.TypeStr) {
				case (TriggerActionType.TYPE_STR_TRIGGER): {
					// Repeating Trigger on a triggered state returns without an event. While
					// locked, the event is raised with the state unchanged.
					if (m_IsTriggered) {
						return;
					}
					if (IsLocked) {
						break;
					}
					m_IsTriggered = true;
					break;
				}
				case (TriggerActionType.TYPE_STR_RESET): {
					// Reset on an untriggered state likewise returns silently.
					if (!m_IsTriggered) {
						return;
					}
					if (IsLocked) {
						break;
					}
					m_IsTriggered = false;
					break;
				}
				case (TriggerActionType.TYPE_STR_TOGGLE): {
					if (IsLocked) {
						break;
					}	m_IsTriggered = !m_IsTriggered;
					break;
				}
				// Lock and Unlock still raise the event when the trigger is already in that state.
				case (TriggerActionType.TYPE_STR_LOCK): {
					if (IsLocked) {
						break;
					}	
					m_IsLocked = true;
					break;
				}
				case (TriggerActionType.TYPE_STR_UNLOCK): {
					if (!IsLocked) {
						break;
					}	
					m_IsLocked = false;
					break;
				}
				case (TriggerActionType.TYPE_STR_TOGGLE_LOCKED): {
					// ToggleLocked flips the lock state even while the trigger is locked.
					m_IsLocked = !m_IsLocked;
					break;
				}
			} // SWITCH

			// Handlers receive the state after the change; TriggerHandler uses it to resolve
			// Toggle and ToggleLocked.
			eventInfo.IsTriggered = m_IsTriggered;
			eventInfo.IsLocked = m_IsLocked;
			TriggerActionEvent?.Invoke(eventInfo);
		}

		#endregion Public

		#region Private

		private bool HasRequiredItem() {
			// Returns true whenever no item is required. Otherwise it asks the player's inventory.
			if (m_RequiresItem && !FPSControllers.PlayerController.ItemInventory.HasItem(m_Item)) {
				return false;
			}
			return true;
		}

		#endregion Private
	}
}
