using UnityEngine;
using Sirenix.OdinInspector;

namespace FPS {

	/// <summary>
	/// Splits one hit into health damage and armour absorption, using the victim's data and the
	/// hitbox.
	/// </summary>
	public class DamageInfo {
		#region Variables
		#region Variables: Private
		private float m_DamageAbsorbtionRatio;
		#endregion

		#region Variables: Public
		#endregion
		#endregion

		#region Properties
		public FightLogic Attacker { get; private set; }
		public FightLogic Victim { get; private set; }
		public Hitbox VictimHitbox { get; private set; }
		public DamageData DamageData { get; private set; }
		public float BaseDamage { get; private set; }
		public float AbsorbedDamage { get; private set; }
		public float ActualDamage { get; private set; }
		#endregion

		#region CONSTRUCTOR
		public DamageInfo() {
		}

		public DamageInfo(FightLogic attacker, FightLogic victim, DamageData damageData) {
			Attacker = attacker;
			Victim = victim;
			VictimHitbox = null;
			// Works on a copy, because the hitbox multiplier and immunities change BaseDamage and
			// the chances.
			DamageData = new DamageData(damageData);
			CalculateDamage();
		}

		public DamageInfo(FightLogic attacker, Hitbox victimHitbox, DamageData damageData) {
			Attacker = attacker;
			// The hitbox must already be bound to a FightLogic, or CalculateDamage fails on a null
			// Victim.
			Victim = victimHitbox.FightLogic;
			VictimHitbox = victimHitbox;
			DamageData = new DamageData(damageData);
			CalculateDamage();
		}
		#endregion

		#region Methods
		private void CalculateDamage() {

			// Force usage of FightLogic immunity data
			if (Victim.Data.ImmuneToPain) {
				DamageData.PainChance = 0;
			}
			if (Victim.Data.ImmuneToStun) {
				DamageData.StunChance = 0;
			}

			// Hitbox
			if (VictimHitbox != null) {
				// Scaled before both the health and armour parts are taken, so the multiplier
				// affects both.
				DamageData.BaseDamage *= VictimHitbox.DamageMultiplier;
			}
			
			// Base damage
			BaseDamage = DamageData.BaseDamage;
			BaseDamage *= DamageData.DamageToHealthRatio;

			// Absorbed damage
			AbsorbedDamage = DamageData.BaseDamage;
			AbsorbedDamage *= DamageData.DamageToArmorRatio;
			// Is there an override to the target FL?
			if (DamageData.OverrideTargetDamageAbsorbtionRatio) {
				m_DamageAbsorbtionRatio = DamageData.DamageAbsorbtionRatioOverride;
			}
			// is the damage absorbtion ratio overridden by the hitbox?
			else if (VictimHitbox != null) {
				if (VictimHitbox.OverrideFLDamageAbsorbtionRatio) {
					m_DamageAbsorbtionRatio = VictimHitbox.DamageAbsorbtionRatioOverride;
				}
				// default target FL
				else {
					m_DamageAbsorbtionRatio = Victim.Data.DamageAbsorbtionRatio;
				}
			}
			// default target FL
			else {
				m_DamageAbsorbtionRatio = Victim.Data.DamageAbsorbtionRatio;
			}
			// Tweak the actual absorbed damage
			AbsorbedDamage *= m_DamageAbsorbtionRatio;
			// Determine if there is enough ARMOR to absorb this damage
			AbsorbedDamage = Mathf.Min(AbsorbedDamage, (VictimHitbox == null) ? (Victim.Armor) : (VictimHitbox.Armor));

			// The final damage applied; armour that absorbs more than the health part leaves none
			ActualDamage = Mathf.Max(0f, BaseDamage - AbsorbedDamage);
			AbsorbedDamage = Mathf.Round(AbsorbedDamage);
			ActualDamage = Mathf.Round(ActualDamage);
		}
		#endregion
	}
}
