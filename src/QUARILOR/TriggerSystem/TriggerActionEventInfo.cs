/*
 * Carries the action type and the trigger's state after the action to TriggerActionEvent handlers.
 */
namespace QUARILOR.TriggerSystem {
	public class TriggerActionEventInfo {

		public TriggerActionType TriggerActionType { get; set; }

		public bool IsTriggered { get; set; }

		public bool IsLocked { get; set; }
	}
}
