/*
 * Applies a fixed DamageData to one FightLogic target on a repeating timer, passing no attacker.
 * The target is taken from any hitbox that enters its trigger and is dropped when that same
 * owner's hitbox leaves.
 */
using UnityEngine;

namespace FPS {
	public class DamageDealer : MonoBehaviour {

		public FightLogic m_Target;
		public DamageData m_DamageData;
		public float m_DamageInterval;
		public float t_DamageInterval;

		// Use this for initialization
		void Start() {
			if (m_Target == null) {
				m_Target = GetComponent<FightLogic>();
			}
		}

		public DamageDealer Init(DamageData damageData, float damageInterval) {
			m_DamageData = damageData;
			m_DamageInterval = damageInterval;
			return this;
		}

		public void Remove() {
			Destroy(this);
		}

		// Update is called once per frame
		void Update() {

			if (m_Target != null) {
				// The first frame with a target always hits at once, and MoveTowards stops exactly
				// at 0. With a 0.5 interval the next hit lands about 0.5 seconds later, and a zero
				// interval hits every frame.
				if (t_DamageInterval == 0) {
					t_DamageInterval = m_DamageInterval;
					FightLogicHelper.Attack(null, m_Target, m_DamageData);
				}
				t_DamageInterval = Mathf.MoveTowards(t_DamageInterval, 0, Time.deltaTime);
			}
			else {
				t_DamageInterval = 0;
			}
		}

		void OnCollisionEnter(Collision collision) {

		}

		void OnCollisionExit(Collision collision) {

		}

		void OnTriggerEnter(Collider other) {
			Hitbox hitbox = other.GetComponent<Hitbox>();
			if (hitbox == null) return;

			FightLogic fl = hitbox.FightLogic;
			if (fl != null) {
				m_Target = fl;
			}
		}

		void OnTriggerExit(Collider other) {
			Hitbox hitbox = other.GetComponent<Hitbox>();
			if (hitbox == null) return;

			FightLogic fl = hitbox.FightLogic;
			if (fl != null) {
				if (fl == m_Target) {
					m_Target = null;
				}
			}
		}
	}
}
