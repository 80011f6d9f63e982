using System.Collections.Generic;
using UnityEngine;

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
		}

		private void OnDisable() {
		}
		#endregion

		/// <summary>
		/// Shows the sprite whose name's second underscore-separated part matches the state name,
		/// or none if no sprite matches. A sprite name without an underscore throws here.
		/// </summary>
		private void M_Enemy_SetEnemyStateEvent(EnemyState enemyState) {
			m_SpriteRenderer.sprite = null;
			foreach (Sprite sprite in m_Sprites) {
				if (string.Compare(enemyState.ToString(), sprite.name.Split('_')[1]) == 0){
					m_SpriteRenderer.sprite = sprite;
				}
			}
		}
	}
}
