/*
 * Carries the damage parameters of one hit or attack: a base amount, the shares of it aimed at
 * health and at armour, an optional absorption ratio that replaces the target's, and pain and stun
 * chances. The copy constructor and Init copy every field. That lets a consumer such as DamageInfo
 * take a private copy and change its base damage and chances without altering the shared original.
 */
using UnityEngine;
using System;
using Sirenix.OdinInspector;

namespace FPS {

	[Serializable]
	public class DamageData {

		#region Variables: Serialized
		[SerializeField, MinValue(0)]
		private float m_BaseDamage;
		[SerializeField, Range(0, 1)]
		private float m_DamageToHealthRatio = 1;
		[SerializeField, Range(0, 1)]
		private float m_DamageToArmorRatio = 1;
		[SerializeField]
		private bool m_OverrideTargetDamageAbsorbtionRatio = false;
		[SerializeField, Range(0, 1), EnableIf("m_OverrideTargetDamageAbsorbtionRatio")]
		private float m_DamageAbsorbtionRatioOverride = 1;
		[SerializeField, Range(0, 1)]
		private float m_PainChance;
		[SerializeField, Range(0, 1)]
		private float m_StunChance;
		#endregion Variables: Serialized

		#region Properties
		public float BaseDamage {
			get { return m_BaseDamage; }
			set { m_BaseDamage = value; }
		}

		public float DamageToHealthRatio { get { return m_DamageToHealthRatio; } }
		public float DamageToArmorRatio { get { return m_DamageToArmorRatio; } }
		public bool OverrideTargetDamageAbsorbtionRatio { get { return m_OverrideTargetDamageAbsorbtionRatio; } }
		public float DamageAbsorbtionRatioOverride { get { return m_DamageAbsorbtionRatioOverride; } }
		public float PainChance { get { return m_PainChance; } set { m_PainChance = value; } }
		public float StunChance { get { return m_StunChance; } set { m_StunChance = value; } }
		#endregion Properties

		#region CONSTRUCTOR
		public DamageData() {
		}

		/// <summary>
		/// This constructor leaves the absorption override off and its ratio at the initializer
		/// value of 1; only the copy constructor or Init can carry an override across.
		/// </summary>
		public DamageData(float baseDamage, float damageToHealthRatio = 1, float damageToArmorRatio = 1, float painChance = 0, float stunChance = 0) {
			m_BaseDamage = baseDamage;
			m_DamageToHealthRatio = damageToHealthRatio;
			m_DamageToArmorRatio = damageToArmorRatio;
			m_PainChance = painChance;
			m_StunChance = stunChance;
		}

		public DamageData(DamageData other) {
			Init(other);
		}
		#endregion

		/// <summary>
		/// Copies all seven fields from other, overwriting the current values; other must not be
		/// null.
		/// </summary>
		public void Init(DamageData other) {
			m_BaseDamage = other.BaseDamage;
			m_DamageToHealthRatio = other.DamageToHealthRatio;
			m_DamageToArmorRatio = other.DamageToArmorRatio;
			m_OverrideTargetDamageAbsorbtionRatio = other.OverrideTargetDamageAbsorbtionRatio;
			m_DamageAbsorbtionRatioOverride = other.DamageAbsorbtionRatioOverride;
			m_PainChance = other.PainChance;
			m_StunChance = other.StunChance;
		}
	}
}
