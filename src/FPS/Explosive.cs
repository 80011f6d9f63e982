/*
 * A Destructible that spawns an explosion when it is destroyed, or whenever Explode is called
 * directly. Awake only logs an error when neither an explosion prefab nor a pool key is set.
 */
using UnityEngine;
using QUARILOR.Pooling;
using Sirenix.OdinInspector;

namespace FPS {
	public class Explosive : Destructible {

		[Title("Explosive")]

		[SerializeField]
		private string m_ExplosionPoolKey = string.Empty;
		[SerializeField]
		private Explosion m_ExplosionPrefab;
		[SerializeField]
		private ExplosionData m_ExplosionDataOverride;
		[SerializeField]
		private Vector3 m_ExplosionPositionOffset = Vector3.zero;

		// Use this for initialization
		protected override void Awake() {
			base.Awake();
			if (m_ExplosionPrefab == null && string.IsNullOrEmpty(m_ExplosionPoolKey)) {
				Debug.LogError("Explosion [" + gameObject.name + "] as neither prefab nor pool key");
			}
		}

		protected override void OnDestruction() {
			base.OnDestruction();
			Explode();
		}

		public void Explode() {

			Vector3 position = transform.position + m_ExplosionPositionOffset;

			Explosion explosion = null;
			// A prefab takes precedence over the pool key. If neither yields an explosion, no
			// explosion runs and the camera does not shake.
			if (m_ExplosionPrefab != null) {
				explosion = Instantiate(m_ExplosionPrefab, position, Quaternion.identity);
			}
			else {
				PoolManager.GetObject<Explosion>(m_ExplosionPoolKey, position, Quaternion.identity, out explosion, null);
			}
			if (explosion != null) {
				if (m_ExplosionDataOverride != null) {
					explosion.Explode(m_ExplosionDataOverride);
				}
				else {
					explosion.Explode();
				}
				float distance = Vector3.Distance(position, FPSCharacterController.Instance.Position);
				// Shakes the player's camera only when the blast is under 10 units from the
				// player, which requires FPSCharacterController.Instance to exist.
				if (distance < 10) {
					FPSCharacterController.Instance.CharacterAnimations.StartCameraShake(0.3f, 0.2f, 0.03f);
				}
			}
		}
	}
}
