using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace FPS {
	/// <summary>
	/// FightLogic = Health and Armor + Hitboxes
	/// </summary>
	public class FightLogic : MonoBehaviour {
		#region EVENT HANDLERS
		/// <summary>
		/// Owns health and armour for one entity and takes damage bubbled up from its hitboxes.
		/// </summary>
		public delegate void DamageInfoEventHandler(DamageInfo damageInfo);
		public delegate void EventHandler();
		#endregion

		#region Variables
		#region Variables: Serialized
		[SerializeField]
		private List<Hitbox> m_HitboxList = new List<Hitbox>();
		[SerializeField]
		private FightLogicData m_Data = new FightLogicData();
		[HideInInspector]
		public Transform transform;
		[SerializeField]
		private Transform m_FLRoot;
		[SerializeField, ReadOnly]
		private float m_Health;
		[SerializeField, ReadOnly]
		private float m_Armor;
		/// <summary>
		/// These normalized fields are only shown in the inspector and are never written by this
		/// class.
		/// </summary>
		[SerializeField, ReadOnly]
		private int m_HealthMaxNormalized;
		[SerializeField, ReadOnly]
		private int m_ArmorMaxNormalized;
		[SerializeField]
		private Transform m_CoverCheckRoot;
		#endregion Variables: Serialized

		#region Variables: Private
		private bool m_IsAlive = true;
		private Vector3 m_PositionLast = Vector3.zero;
		private Vector3 m_MoveDirection = Vector3.zero;
		#endregion

		#region Variables: Public
		#endregion
		#endregion

		#region Events
		public event DamageInfoEventHandler DamageTakenEvent;
		public event EventHandler DeathEvent;
		#endregion

		#region Properties
		public FightLogicData Data { get { return m_Data; } }
		public Transform FLRoot { get { return (m_FLRoot == null) ? (transform) : (m_FLRoot); } }

		// The current health
		public float Health { get { return m_Health; } set { m_Health = value; } }
		public int HealthRounded { get { return Mathf.RoundToInt(m_Health); } }

		// The current armor
		public float Armor { get { return m_Armor; } set { m_Armor = value; } }
		public int ArmorhRounded { get { return Mathf.RoundToInt(m_Armor); } }

		// If the current health is at or lower than 0, we are dead
		public bool IsAlive { get { return m_IsAlive; } }

		// If the current health equals the maximum amount of health, we are at full health
		public bool IsHealthFull { get { return m_Health >= m_Data.HealthMax; } }

		// If the current armor equals the maximum amount of soft armor, we have full soft armor
		public bool IsArmorFull { get { return m_Armor >= m_Data.ArmorMax; } }

		// If the current health exceeds the maximum amount of health, we have bonus health
		public bool IsHealthOvercharged { get { return m_Health > m_Data.HealthMax; } }

		// If the current armor exceeds the maximum amount of armor, we have bonus armor
		public bool IsArmorOvercharged { get { return m_Armor > m_Data.ArmorMax; } }

		public Vector3 MoveDirection { get { return m_MoveDirection; } }
		#endregion Properties

		#region Methods: Unity
		private void Update() {
			// Movement since last frame, not divided by deltaTime.
			m_MoveDirection = transform.position - m_PositionLast;
			m_PositionLast = transform.position;
		}

		private void Awake() {
			transform = gameObject.transform;
			// Falls back to the child hitboxes only when none were assigned.
			if (m_HitboxList.Count == 0) {
				m_HitboxList = new List<Hitbox>(GetComponentsInChildren<Hitbox>());
			}
		}

		private void Start() {
			Restore();
		}

		private void OnEnable() {
			// Enabling always resets health, armour, alive state and the last position, so a pooled
			// object comes back fresh.
			Restore();
			m_PositionLast = transform.position;
			foreach (Hitbox hitbox in m_HitboxList) {
				hitbox.DamageTakenEvent += HitBox_DamageTakenEvent;
			}
		}

		private void OnDisable() {
			foreach (Hitbox hitbox in m_HitboxList) {
				hitbox.DamageTakenEvent -= HitBox_DamageTakenEvent;
			}
		}
		#endregion

		#region Methods: Public
		public void Init(FightLogicData data) {
			m_Data = data;
			Init(data.HealthMax, data.HealthStart, data.ArmorMax, data.ArmorStart);
		}

		/// <summary>
		/// A starting health of zero or less means start at full health. Maximums are not stored
		/// here; Data supplies them.
		/// </summary>
		public void Init(int healthMax, int healthStart, int armorMax, int armorStart) {
			// No starting health provided
			if (healthStart <= 0) {
				m_Health = healthMax;
			}
			else {
				m_Health = healthStart;
			}

			m_Armor = armorStart;

			m_IsAlive = true;

			foreach (Hitbox hitbox in m_HitboxList) {
				hitbox.Init(this);
			}
		}

		/// <summary>
		/// Turns hitbox objects on or off together with this component; disabling also drops the
		/// hitbox subscriptions.
		/// </summary>
		public void SetEnabled(bool enabled) {
			foreach (Hitbox hitbox in m_HitboxList) {
				hitbox.gameObject.SetActive(enabled);
			}
			this.enabled = enabled;
		}

		public void Restore() {
			Init(m_Data);
			m_IsAlive = true;

			foreach (Hitbox hitbox in m_HitboxList) {
				hitbox.Restore();
			}
		}
		#endregion Methods: Public

		#region Methods
		public bool CheckHealthFull(bool checkOvercharge) {
			if (checkOvercharge) {
				// Exact equality test: a value between the maximum and the overcharge maximum
				// counts as not full.
				if (m_Health == m_Data.HealthMaxOvercharge) {
					return true;
				}
			}
			else {
				if (m_Health == m_Data.HealthMax) {
					return true;
				}
			}
			return false;
		}

		public bool CheckArmorFull(bool checkOvercharge) {
			if (checkOvercharge) {
				if (m_Armor == m_Data.ArmorMaxOvercharge) {
					return true;
				}
			}
			else {
				if (m_Armor == m_Data.ArmorMax) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns false only when already at the cap. Restoring below the normal maximum never
		/// overcharges.
		/// </summary>
		public bool RestoreHealth(float amount, bool overcharge) {
			if (overcharge) {
				if (m_Health < m_Data.HealthMaxOvercharge) {
					m_Health = Mathf.Min(m_Health + amount, m_Data.HealthMaxOvercharge);
					return true;
				}
			}
			else {
				if (m_Health < m_Data.HealthMax) {
					m_Health = Mathf.Min(m_Health + amount, m_Data.HealthMax);
					return true;
				}
			}
			Debug.Log("Full health");
			return false;
		}

		public bool RestoreArmor(float amount, bool overCharge) {
			if (overCharge) {
				if (m_Armor < m_Data.ArmorMaxOvercharge) {
					m_Armor = Mathf.Min(m_Armor + amount, m_Data.ArmorMaxOvercharge);
					return true;
				}
			}
			else {
				if (m_Armor < m_Data.ArmorMax) {
					m_Armor = Mathf.Min(m_Armor + amount, m_Data.ArmorMax);
					return true;
				}
			}
			Debug.Log("Full armor");
			return false;
		}

		// Bubbled event from Hitbox
		public DamageInfo TakeDamage(DamageInfo damageInfo) {
			// HEALTH
			m_Health -= damageInfo.ActualDamage;
			// ARMOR
			m_Armor = Mathf.Max(0, m_Armor - damageInfo.AbsorbedDamage);

			if (DamageTakenEvent != null) {
				DamageTakenEvent(damageInfo);
			}

			// m_IsAlive makes death fire only once, even when later hits land below zero.
			if (m_IsAlive && m_Health <= 0) {
				m_IsAlive = false;
				// Call the Death callback
				if (DeathEvent != null) {
					DeathEvent();
				}
			}

			return damageInfo;
		}

		/// <summary>
		/// Every bound hitbox routes its damage here.
		/// </summary>
		private void HitBox_DamageTakenEvent(DamageInfo damageInfo) {
			TakeDamage(damageInfo);
		}
		#endregion
	}
}
