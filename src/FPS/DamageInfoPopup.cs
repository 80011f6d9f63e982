/*
 * Shows a hit's numbers as floating text: base damage in white, actual damage in red and, when
 * above zero, absorbed damage in blue. The text then drifts upward at 2 units per second while
 * turning to face away from the main camera.
 */
using UnityEngine;

namespace FPS {
	public class DamageInfoPopup : MonoBehaviour {

		public TextMesh m_TextMesh;

		private Transform m_Transform;

		// Use this for initialization
		void Start() {
			m_TextMesh.richText = true;
			m_Transform = transform;
		}

		public void Init(DamageInfo damageInfo) {
			m_TextMesh.text = "<color='#fff'>" + damageInfo.BaseDamage + "</color>"
				+ " <color='#f00'>" + damageInfo.ActualDamage + "</color>";
			if (damageInfo.AbsorbedDamage > 0) {
				m_TextMesh.text += " <color='#00f'>" + damageInfo.AbsorbedDamage + "</color>";
			}
		}

		// Update is called once per frame
		void Update() {
			m_Transform.Translate(Vector3.up * 2.0f * Time.deltaTime);
			m_Transform.rotation = Quaternion.LookRotation(m_Transform.position - Camera.main.transform.position);
		}
	}
}
