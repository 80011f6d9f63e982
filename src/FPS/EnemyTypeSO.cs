/*
 * An SOType asset created from the FPS/Enemy menu, adding no members.
 */
using UnityEngine;

namespace FPS {
	[CreateAssetMenu(fileName = "EnemyTypeSO", menuName = "FPS/Enemy/EnemyTypeSO", order = 0)]
	public class EnemyTypeSO : SOType {

	}
}
