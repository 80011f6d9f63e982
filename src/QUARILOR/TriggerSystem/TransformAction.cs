using UnityEngine;
using Sirenix.OdinInspector;

namespace QUARILOR.TriggerSystem {
	/// <summary>
	/// Moves a transform at a constant speed through a TransformActionMover on it. Translate goes
	/// to the mover's start position plus the offset, so running it again keeps the same target;
	/// ExactPosition goes to the given world position.
	/// </summary>
	[System.Serializable]
	public class TransformAction : TriggerHandlerAction {
		[SerializeField] private Transform m_Transform;
		[SerializeField] private TranslationType m_TranslationType = TranslationType.Translate;
		[SerializeField] [ShowIf("m_TranslationType", TranslationType.Translate)] private Vector3 m_Translation = Vector3.zero;
		[SerializeField] [ShowIf("m_TranslationType", TranslationType.ExactPosition)] private Vector3 m_Position = Vector3.zero;
		[SerializeField] [Min(0f)] private float m_Speed = 1f;

		private TransformActionMover m_Mover;

		/// <summary>
		/// Uses the mover already on the transform, or adds one; handlers that move the same
		/// transform share it.
		/// </summary>
		public override void Init() {
			base.Init();

			m_Mover = m_Transform.GetComponent<TransformActionMover>();
			if (m_Mover == null) {
				m_Mover = m_Transform.gameObject.AddComponent<TransformActionMover>();
				// Set here too, for a transform that is inactive and so not awake yet.
				m_Mover.StartPosition = m_Transform.position;
			}
		}

		public override void Execute() {
			base.Execute();

			switch (m_TranslationType) {
				case TranslationType.Translate: {
					m_Mover.Move(m_Mover.StartPosition + m_Translation, m_Speed);
					break;
				}
				case TranslationType.ExactPosition: {
					m_Mover.Move(m_Position, m_Speed);
					break;
				}
			}
		}
	}
} // QUARILOR.TriggerSystem
