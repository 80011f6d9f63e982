/*
 * Keeps an AudioSource and an inspector-edited list of EnemyAttack entries; the class defines no
 * methods or accessors for them.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

namespace FPS {

	public class EnemyAttackManager : MonoBehaviour {
		#region VARIABLES
		#region Variables: Serialized
		[SerializeField]
		private AudioSource m_AudioSource;
		[SerializeField, GUIColor(0, 0.8f, 1, 1)]
		private List<EnemyAttack> m_AttackList = new List<EnemyAttack>();
		#endregion
		#endregion
	}
}
