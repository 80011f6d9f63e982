/*
 * Holds one tracked target (its Transform and FightLogic) plus perception values that other code
 * writes through the auto-properties. Set only stores references, and validity is recomputed only
 * when Validate runs. Reset clears the references, visibility, distance and validity, but leaves
 * the last known position and the sight and attack flags.
 */
namespace FPS
{
	using UnityEngine;
	
	[System.Serializable]
	public class TargetInfo
	{
		[SerializeField]
		private Transform m_Transform;
		[SerializeField]
		private FightLogic m_FightLogic;
		private bool m_IsValid = false;

		public Transform Transform
		{
			get { return m_Transform; }
		}

		public FightLogic FightLogic
		{
			get { return m_FightLogic; }
		}

		public Vector3 LastKnownPosition
		{
			get; set;
		}

		public bool IsVisible
		{
			get; set;
		}

		public float Distance
		{
			get; set;
		}

		public bool IsInSight
		{
			get; set;
		}

		public bool IsAttackbale
		{
			get; set;
		}

		public bool IsValid
		{
			get { return m_IsValid; }
			set { m_IsValid = value; }
		}

		public bool Validate()
		{
			// If transform is null
			//  or if fightlogic is null
			//  or if fightlogic is dead
			// -> target is invalid
			m_IsValid = !(m_Transform == null
						  || m_FightLogic == null
						  || !m_FightLogic.IsAlive);

			return m_IsValid;
		}

		public void Update(Transform owner)
		{
			
		}

		/// <summary>
		/// Leaves m_IsValid untouched; call Validate after changing the target.
		/// </summary>
		public void Set(Transform transform, FightLogic fightLogic)
		{
			m_Transform = transform;
			m_FightLogic = fightLogic;
		}

		public void Set(FightLogic fightLogic)
		{
			// Uses the FightLogic's own transform as the target transform.
			Set(fightLogic.transform, fightLogic);
		}

		public void Reset()
		{
			m_Transform = null;
			m_FightLogic = null;
			IsVisible = false;
			Distance = 0f;
			IsValid = false;
		}
	}
}
