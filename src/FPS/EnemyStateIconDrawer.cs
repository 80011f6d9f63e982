using System.Collections.Generic;
using UnityEngine;
using FPS.Events;

namespace FPS {

	public class EnemyStateIconDrawer : MonoBehaviour {

		#region Variables: Serialized
		[SerializeField]
		private Enemy m_Enemy;
		[SerializeField]
		private SpriteRenderer m_SpriteRenderer;
		[SerializeField]
		private List<Sprite> m_Sprites = new List<Sprite>();
		#endregion

		#region Methods: Unity
		private void OnEnable() {
			EventManager.EnemyStateEvent += M_Enemy_SetEnemyStateEvent;
		}

		private void OnDisable() {
			EventManager.EnemyStateEvent -= M_Enemy_SetEnemyStateEvent;
		}
		#endregion

		/// <summary>
		/// Shows the sprite whose name's second underscore-separated part matches the state name,
		/// or none if no sprite matches. A sprite name without an underscore throws here. States of
		/// other enemies are ignored.
		/// </summary>
		private void M_Enemy_SetEnemyStateEvent(Enemy enemy, EnemyState enemyState) {
			if (enemy != m_Enemy) {
				return;
			}
			m_SpriteRenderer.sprite = null;
			foreach (Sprite sprite in m_Sprites) {
				if (string.Compare(enemyState.ToString(), sprite.name.Split('_')[1]) == 0){
					m_SpriteRenderer.sprite = sprite;
				}
			}
		}
	}
}
