using System.Collections.Generic;
using UnityEngine;

namespace QUARILOR.TriggerSystem {
	/// <summary>
	/// Sets every listed object active or inactive.
	/// </summary>
	[System.Serializable]
	public class SetActiveAction : TriggerHandlerAction {
		[SerializeField] private List<GameObject> m_GameObjectList = new List<GameObject>();
		[SerializeField] private bool m_SetActive = true;

		public override void Execute() {
			base.Execute();

			foreach (GameObject gameObject in m_GameObjectList) {
				// Destroyed or unassigned entries are skipped.
				if (gameObject != null) {
					gameObject.SetActive(m_SetActive);
				}
			}
		}
	}
} // QUARILOR.TriggerSystem
