/*
 * An asset whose name is the action key. Trigger and TriggerHandler compare its name against these
 * constants, so renaming an asset changes which case it takes.
 */
using UnityEngine;

namespace QUARILOR.TriggerSystem {
	[CreateAssetMenu(fileName = "TriggerActionType", menuName = "QUARILOR/Trigger System/TriggerActionType", order = 0)]
	public class TriggerActionType : ScriptableObject {

		#region Constants

		public const string TYPE_STR_TRIGGER = "Trigger";
		public const string TYPE_STR_RESET = "Reset";
		public const string TYPE_STR_TOGGLE = "Toggle";
		public const string TYPE_STR_LOCK = "Lock";
		public const string TYPE_STR_UNLOCK = "Unlock";
		public const string TYPE_STR_TOGGLE_LOCKED = "ToggleLocked";
		/// <summary>
		/// Trigger's switch has no case for these two, so they only raise the event with the state
		/// unchanged.
		/// </summary>
		public const string TYPE_STR_ACTIVATE_TRIGGER = "ActivateTrigger";
		public const string TYPE_STR_DEACTIVATE_TRIGGER = "DeactivateTrigger";

		#endregion Constants

		#region Accessors

		/// <summary>
		/// TypeStr is the Unity object name, so setting it renames this instance.
		/// </summary>
		public string TypeStr {
			get { return this.name; }
			set { this.name = value; }
		}

		#endregion Accessors
	}
}
