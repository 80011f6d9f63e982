using UnityEngine;

namespace QUARILOR.TriggerSystem {
	/// <summary>
	/// Runs a trigger action on another trigger, with that action's own delay.
	/// </summary>
	[System.Serializable]
	public class RemoteTriggerAction : TriggerHandlerAction {
		[SerializeField] private Trigger m_Trigger;
		[SerializeField] private TriggerAction m_TriggerAction = new TriggerAction();

		public override void Execute() {
			base.Execute();

			m_Trigger.CallTriggerActionRemote(m_TriggerAction);
		}
	}
} // QUARILOR.TriggerSystem
