/*
 * Stores one enemy attack as an asset: how it scans and spreads, its range and damage, its burst
 * pattern and timing, its projectile settings, and the animation, audio and effect assets that go
 * with it. Every value is edited in the inspector and read through properties. The only values the
 * class computes are the burst and attack durations, both derived from the burst settings.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace FPS {

	[CreateAssetMenu(fileName = "EnemyAttackData", menuName = "FPS/Enemy/EnemyAttackData", order = 0)]
	public class EnemyAttackData : ScriptableObject {

		#region Variables: Serialized
		[Title("General")]
		[SerializeField]
		private WeaponScanType m_ScanType;
		[SerializeField]
		private MinMaxFloat m_Range = new MinMaxFloat(0, 0);
		/// <summary>
		/// The DamageData property returns this instance itself, so changing BaseDamage or the
		/// chances through it changes the asset's data; DamageInfo works on a copy instead.
		/// </summary>
		[SerializeField]
		private DamageData m_DamageData;
		[SerializeField, MinValue(1)]
		private int m_BurstCount = 1;
		/// <summary>
		/// Bursts per second; a value of zero makes the bursts take no time.
		/// </summary>
		[SerializeField, MinValue(0)]
		private float m_BurstRate = 1;
		[SerializeField]
		private WeaponSpread m_Spread = new WeaponSpread();
		[SerializeField]
		private WeaponSpreadProjectionType m_SpreadProjection;
		[SerializeField]
		private bool m_TrackTarget = true;
		[SerializeField, GUIColor(1, 0, 0, 1)]
		private bool m_LeadTarget;
		[SerializeField, GUIColor(1, 0, 0, 1)]
		public float m_LeadTargetStrength = 0.5f;

		[Title("Timing")]
		[SerializeField, MinValue(0)]
		private float m_PrepareAttackTime = 1.0f;// Time from identifying the target position and the actual shooting
		[SerializeField, MinValue(0)]
		private float m_AttackCooldownTime;// Time aftershooting until it's available again
		[SerializeField, GUIColor(1, 0, 0, 1)]
		private int m_ProjectilePoolSize = 100;

		[Title("Hitscan")]
		[SerializeField, MinValue(0)]
		private float m_HitscanRange;

		[Title("Projectile")]
		[SerializeField]
		private ProjectileData m_ProjectileData;

		[Title("Animation")]
		[SerializeField]
		private AnimationClip m_PrepareAttackAnimationClip;
		[SerializeField]
		private AnimationClip m_AttackAnimationClip;

		[Title("Audio")]
		[SerializeField]
		private AudioClip m_AudioClipPrepareAttack;
		[SerializeField]
		private AudioClip m_AudioClipAttack;

		[SerializeField]
		private GameObject m_AttackVFXPrefab;

		#endregion

		#region Properties
		public WeaponScanType WeaponScanType { get { return m_ScanType; } }
		public MinMaxFloat Range { get { return m_Range; } }
		public DamageData DamageData { get { return m_DamageData; } }
		public int BurstCount { get { return m_BurstCount; } }
		public float BurstRate { get { return m_BurstRate; } }
		/// <summary>
		/// The length of one burst in seconds: a rate of 4 gives 0.25, and a rate of 0 or below
		/// gives 0 instead of dividing by zero.
		/// </summary>
		public float BurstDuration { get { return ((m_BurstRate > 0) ? (1.0f / m_BurstRate) : (0.0f)); } }
		/// <summary>
		/// Total time for all bursts: 3 bursts at rate 4 take 3 × 0.25 = 0.75 seconds, and any
		/// count at rate 0 takes 0.
		/// </summary>
		public float AttackDuration { get { return m_BurstCount * BurstDuration; } }

		public WeaponSpread Spread { get { return m_Spread; } }
		public WeaponSpreadProjectionType SpreadProjection { get { return m_SpreadProjection; } }

		public bool TrackTarget { get { return m_TrackTarget; } }
		public bool LeadTarget { get { return m_LeadTarget; } }
		public float LeadTargetStrength { get { return m_LeadTargetStrength; } }

		public float PrepareAttackTime { get { return m_PrepareAttackTime; } }
		public float AttackCooldownTime { get { return m_AttackCooldownTime; } }


		public float HitscanRange { get { return m_HitscanRange; } }

		public ProjectileData ProjectileData { get { return m_ProjectileData; } }

		public AnimationClip PrepareAttackAnimationClip { get { return m_PrepareAttackAnimationClip; } }
		public AnimationClip AttackAnimationClip { get { return m_AttackAnimationClip; } }

		public AudioClip AudioClipPrepareAttack { get { return m_AudioClipPrepareAttack; } }
		public AudioClip AudioClipAttack { get { return m_AudioClipAttack; } }

		public GameObject AttackVFXPrefab { get { return m_AttackVFXPrefab; } }

		#endregion
		#region Methods
		#endregion
	}
}
