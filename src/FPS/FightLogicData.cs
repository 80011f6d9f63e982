/*
 * Holds a fighter's starting, maximum and overcharge limits for health and armour, its default
 * damage absorption ratio, and its pain and stun immunities. FightLogic reads the limits to set
 * and cap health and armour. DamageInfo reads the ratio and the immunities when it computes a hit.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;

namespace FPS {
	[Serializable]
	public class FightLogicData {

		#region VARIABLES
		#region Variables: Serialized
		/// <summary>
		/// FightLogic.Init uses HealthMax instead whenever this start value is 0.
		/// </summary>
		[SerializeField, Min(0)]
		private int m_HealthStart = 100;
		[SerializeField, Min(0)]
		private int m_HealthMax;
		[SerializeField, Min(0)]
		private int m_HealthMaxOvercharge;
		[SerializeField, Min(0)]
		private int m_ArmorStart;
		[SerializeField, Min(0)]
		private int m_ArmorMax;
		[SerializeField, Min(0)]
		private int m_ArmorMaxOvercharge;
		/// <summary>
		/// DamageInfo uses this ratio only when neither the DamageData nor the Hitbox that was hit
		/// overrides it.
		/// </summary>
		[SerializeField, Range(0, 1)]
		private float m_DamageAbsorbtionRatio = 0.333f;// Example: Taking 30 damage with 33% absorb means you lose 20 Health and 10 Armor, provided you had that much Armor
		[SerializeField]
		private bool m_ImmuneToPain;
		[SerializeField]
		private bool m_ImmuneToStun;
		/// <summary>
		/// Gib settings are stored here but not used.
		/// </summary>
		[SerializeField]
		private int m_GibHealthThreshold = -100;
		[SerializeField]
		private GameObject m_GibPrefab;
		[SerializeField]
		private string m_GibPrefabPoolKey = string.Empty;
		#endregion
		#endregion

		#region Properties
		public int HealthStart { get { return m_HealthStart; } }
		public int HealthMax { get { return m_HealthMax; } }
		public int HealthMaxOvercharge { get { return m_HealthMaxOvercharge; } }

		public int ArmorStart { get { return m_ArmorStart; } }
		public int ArmorMax { get { return m_ArmorMax; } }
		public int ArmorMaxOvercharge { get { return m_ArmorMaxOvercharge; } }

		public float DamageAbsorbtionRatio { get { return m_DamageAbsorbtionRatio; } }

		public bool ImmuneToPain { get { return m_ImmuneToPain; } }
		public bool ImmuneToStun { get { return m_ImmuneToStun; } }
		#endregion

		#region CONSTRUCTOR
		public FightLogicData() {
		}
		#endregion

		/// <summary>
		/// Pushes this data into the given FightLogic, resetting its health, armour and alive
		/// state, and returns this for chaining.
		/// </summary>
		public FightLogicData Init(FightLogic fightLogic) {
			fightLogic.Init(this);
			return this;
		}
	}
}
