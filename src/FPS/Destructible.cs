/*
 * Waits for the FightLogic on the same object to report death. After m_Delay seconds it plays an
 * optional clip at its position, runs the OnDestruction hook for subclasses and, if
 * m_DeactivateGameObject is set, deactivates the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace FPS {

	public class Destructible : MonoBehaviour {
		protected Transform transform;

		[SerializeField]
		private FightLogic m_FightLogic;
		[SerializeField]
		private AudioClip m_ClipOnDestruction;

		public bool m_DeactivateGameObject = true;
		public float m_Delay;

		// Use this for initialization
		protected virtual void Awake() {
			transform = gameObject.transform;
			// Awake always replaces the serialized reference with this object's own FightLogic,
			// which must exist or OnEnable throws.
			m_FightLogic = GetComponent<FightLogic>();
		}

		protected virtual void OnEnable() {
			m_FightLogic.DeathEvent += M_FightLogic_OnDeathEvent;
		}

		protected virtual void OnDisable() {
			m_FightLogic.DeathEvent -= M_FightLogic_OnDeathEvent;
		}

		private void M_FightLogic_OnDeathEvent() {
			// Unsubscribing here makes the delayed destruction start at most once per
			// subscription.
			m_FightLogic.DeathEvent -= M_FightLogic_OnDeathEvent;
			StartCoroutine(EventHandlerDelayed());
		}

		private IEnumerator EventHandlerDelayed() {
			yield return new WaitForSeconds(m_Delay);
			OnDestructionHandler();
		}
		
		private void OnDestructionHandler() {
			if (m_ClipOnDestruction != null) {
				AudioTools.PlayAudioClip(m_ClipOnDestruction, transform.position);
			}
			OnDestruction();
			if (m_DeactivateGameObject) {
				gameObject.SetActive(false);
			}
		}

		protected virtual void OnDestruction() {

		}

	}
}
