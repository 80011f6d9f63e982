/*
 * Serializable pair of a TriggerActionType asset and a delay in seconds; Trigger defers the action
 * through a coroutine when the delay is above zero.
 */
using UnityEngine;

namespace QUARILOR.TriggerSystem {
	[System.Serializable]
	public class TriggerAction {
		[SerializeField] private TriggerActionType m_ActionType;
		[SerializeField] private float m_Delay = 0;

		public TriggerActionType ActionType {
			get { return m_ActionType; }
			set { m_ActionType = value; }
		}

		public float Delay {
			get { return m_Delay; }
		}
	}
}
