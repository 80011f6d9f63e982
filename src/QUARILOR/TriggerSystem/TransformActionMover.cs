/*
 * Moves its GameObject toward a target each frame at a fixed speed once Move is called, and raises
 * PositionReachedEvent when the target is reached. Awake caches the transform and records the
 * starting position for callers.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace QUARILOR.TriggerSystem {
	public class TransformActionMover : MonoBehaviour {

		/// <summary>
		/// Hides Component.transform with a field cached in Awake, which Update relies on.
		/// </summary>
		private new Transform transform;

		[SerializeField] [ReadOnly] private Vector3 m_TargetPosition = Vector3.zero;
		[SerializeField] [ReadOnly] private float m_TranslateSpeed = 1f;

		// CallbackEvents
		public event EventHandler PositionReachedEvent;
		public delegate void EventHandler();

		#region Accessors

		public Vector3 StartPosition { get; set; }

		[SerializeField] [ReadOnly] private bool m_IsMoving;
		public bool IsMoving {
			get { return m_IsMoving; }
		}

		#endregion Accessors

		#region MonoBehaviour

		public void Awake() {
			transform = base.transform;
			StartPosition = transform.position;
		}

		#endregion MonoBehaviour

		#region Public

		public void Move(Vector3 targetPosition, float speed) {
			m_TargetPosition = targetPosition;
			m_TranslateSpeed = speed;
			m_DoMove = true;
		}

		private bool m_DoMove;
		private void Update() {
			if (m_DoMove == false) {
				return;
			}

			// Each frame moves speed × frame time, e.g. 2 units/s at 0.5 s per frame gives 1 unit.
			// MoveTowards never overshoots, so the position lands on the target and the check
			// below can succeed.
			transform.position = Vector3.MoveTowards(transform.position, m_TargetPosition, m_TranslateSpeed * Time.deltaTime);

			if (transform.position == m_TargetPosition) {
				// IsMoving turns true only from the first Update after Move, and false again once
				// the target is reached.
				m_IsMoving = false;
				m_DoMove = false;
				PositionReachedEvent?.Invoke();
			} else {
				m_IsMoving = true;
			}
			
		}

		#endregion Public
	}
}
