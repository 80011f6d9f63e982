/*
 * A damageable collider region that mirrors a share of a FightLogic's health and armor and tracks
 * damage separately from it. On enable it restores itself, copying health and armor scaled by its
 * ratios. TakeDamage subtracts the resolved damage and raises DamageTakenEvent unless the
 * FightLogic is ignored. It fires DeathEvent once, when health (or armor, if configured) runs out.
 * Its colliders are gathered in Awake so they can be re-enabled together.
 */
namespace FPS
{
	using UnityEngine;
	using System.Collections.Generic;
	using Sirenix.OdinInspector;

	public class Hitbox : MonoBehaviour
	{
		#region VARIABLES

		[UnityEngine.HideInInspector]
		public Transform transform;
		public Transform m_TargetTransform;
		public bool m_TargetTransformAsParent = true;

		[UnityEngine.SerializeField]
		[ReadOnly]
		private List<Collider> m_ColliderList = new List<Collider>();

		[Title("FightLogic")]
		[SerializeField]
		private FightLogic m_FightLogic;
		[SerializeField]
		private bool m_UpdateValuesFromFightlogic;
		[SerializeField]
		private bool m_IgnoreFightLogic;

		[SerializeField]
		[ReadOnly]
		private float m_Health;
		[SerializeField]
		[ReadOnly]
		private float m_Armor;

		[SerializeField]
		[Range(0f, 1f)]
		[EnableIf("m_OverrideFLDamageAbsorbtionRatio")]
		private float m_DamageAbsorbtionRatioOverride = 1f;
		[SerializeField]
		[Range(0f, 1f)]
		[GUIColor(1f, 0f, 0f, 1f)]
		private float m_RelativeDamageAbsorbtionRatio = 1f;

		[SerializeField]
		private bool m_DisableOnDeath;
		[SerializeField]
		private bool m_CheckDeathAgaistArmor;
		[SerializeField]
		private bool m_OverrideFLDamageAbsorbtionRatio;

		private bool m_IsAlive = true;
		private bool m_IsGibbed = false;

		public delegate void DamageTakenEventHandler(DamageInfo damageInfo);
		public delegate void EventHandler();
		public event DamageTakenEventHandler DamageTakenEvent;
		public event EventHandler DeathEvent;

		#region Hitbox Settings

		[Title("Hitbox")]
		[SerializeField]
		[Range(0f, 1f)]
		private float m_HealthRatio = 1f;
		[SerializeField]
		[Range(0f, 1f)]
		private float m_ArmorRatio = 1f;

		#endregion

		#region Modifiers

		[Title("Damage Modifiers")]
		[SerializeField]
		[Min(0f)]
		private float m_DamageMultiplier = 1f;
		[SerializeField]
		[Min(0f)]
		private float m_PainChanceMultiplier = 1f;
		[SerializeField]
		[Min(0f)]
		private float m_StunChanceMultiplier = 1f;

		#endregion

		#region Sound

		[Title("Sound")]
		public AudioSource m_AudioOnDisable;
		public AudioClip m_AudioClipOnDisable;

		#endregion

		#endregion

		private void SetCollidersEnabled(bool value)
		{
			foreach (Collider col in m_ColliderList)
			{
				col.enabled = value;
			}
		}

		#region Properties

		public bool OverrideFLDamageAbsorbtionRatio
        {
			get
            {
				return m_OverrideFLDamageAbsorbtionRatio;
            }
        }

		public float DamageAbsorbtionRatioOverride
		{
			get
			{
				return m_DamageAbsorbtionRatioOverride;
			}
		}

		public FightLogic FightLogic
		{
			get { return m_FightLogic; }
		}

		public float Health
		{
			get { return m_Health; }
			private set { m_Health = value; }
		}

		public float Armor
		{
			get { return m_Armor; }
			private set { m_Armor = value; }
		}

		public bool IsAlive
        {
			get
            {
				return m_IsAlive;
            }
        }

		public bool IsGibbed
        {
			get
            {
				return m_IsGibbed;
            }
        }

		public float DamageMultiplier
		{
			get { return m_DamageMultiplier; }
		}

		public float PainChanceMultiplier
		{
			get { return m_PainChanceMultiplier; }
		}

		public float StunChanceMultiplier
		{
			get { return m_StunChanceMultiplier; }
		}

		#endregion

		#region Mono Functions

		void Awake()
		{
			transform = base.transform;
			// Collects every collider on this object, replacing any list set in the inspector.
			m_ColliderList = new List<Collider>(GetComponents<Collider>());

			if (m_TargetTransform == null)
			{
				m_TargetTransform = this.transform;
			}
			else
			{
				// When a target is set, the hitbox can reparent itself under it so it follows that
				// transform.
				if (m_TargetTransformAsParent)
				{
					this.transform.parent = m_TargetTransform;
				}
			}
		}

		// Use this for initialization
		void Start()
		{
			if (m_IgnoreFightLogic)
			{
				// Ignoring the FightLogic also stops the per-frame copy of its values, though
				// Restore and Init still copy them once.
				m_UpdateValuesFromFightlogic = false;
			}
		}

		void OnEnable()
		{
			Restore();
		}

		void OnDisable()
		{

		}

		// Update is called once per frame
		void Update()
		{
			if (m_UpdateValuesFromFightlogic)
			{
				UpdateValues();
			}
		}

		#endregion

		#region Public Functions

		public void Restore()
		{
			gameObject.SetActive(true);
			SetCollidersEnabled(true);

			UpdateValues();

			m_IsAlive = true;
			m_IsGibbed = false;
		}

		public void Init(FightLogic fightLogic)
		{
			m_FightLogic = fightLogic;

			UpdateValues();
		}

		public void UpdateValues()
		{
			if (m_FightLogic == null)
			{
				return;
			}

			// Example: FightLogic health 100 with m_HealthRatio 0.4 gives this hitbox 40.
			m_Health = m_FightLogic.Health * m_HealthRatio;
			m_Armor = m_FightLogic.Armor * m_ArmorRatio;
		}

		public DamageInfo TakeDamage(DamageInfo damageInfo)
		{	
			// Health and armor are not clamped here and can go below zero.
			m_Health -= damageInfo.ActualDamage;
			m_Armor -= damageInfo.AbsorbedDamage;

			if (!m_IgnoreFightLogic && DamageTakenEvent != null)
			{
				DamageTakenEvent(damageInfo);
			}

			// m_IsAlive guards the death check, so DeathEvent fires only on the first blow that
			// crosses the threshold. Later hits still reduce the values and raise
			// DamageTakenEvent.
			if (m_IsAlive)
			{
				// Death is judged on armor alone when m_CheckDeathAgaistArmor is set, and
				// otherwise on health alone.
				if ((m_CheckDeathAgaistArmor && m_Armor <= 0f) ||
					(!m_CheckDeathAgaistArmor && m_Health <= 0f))
				{
					m_IsAlive = false;
					if (DeathEvent != null)
						DeathEvent();

					if (m_DisableOnDeath)
					{
						// Reactivating the object runs OnEnable, which calls Restore and brings
						// the hitbox back alive with fresh values.
						gameObject.SetActive(false);
					}
				}
			}

			return damageInfo;
		}

		#endregion

		#region Visibility

		/// <summary>
		/// The point counts as visible only if it lies on the inner side of every frustum plane.
		/// Only the object's position is tested, not its bounds.
		/// </summary>
		private bool IsTargetVisible(Camera c, GameObject go)
		{
			var planes = GeometryUtility.CalculateFrustumPlanes(c);
			var point = go.transform.position;
			foreach (var plane in planes)
			{
				if (plane.GetDistanceToPoint(point) < 0)
					return false;
			}
			return true;
		}

		#endregion
	}
}
