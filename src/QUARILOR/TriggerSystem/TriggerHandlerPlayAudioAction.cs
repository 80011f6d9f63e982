/*
 * Handler action that plays an AudioSource, first assigning m_AudioClip when one is set; without
 * it, the source's current clip plays.
 */
using UnityEngine;

namespace QUARILOR.TriggerSystem {
	[System.Serializable]
	public class TriggerHandlerPlayAudioAction : TriggerHandlerAction {
		[SerializeField] private AudioSource m_AudioSource;
		[SerializeField] private AudioClip m_AudioClip;

		public override void Execute() {
			base.Execute();

			if (m_AudioClip != null) {
				m_AudioSource.clip = m_AudioClip;
			}

			// Playback is skipped when neither this action nor the source supplies a clip.
			if (m_AudioSource.clip != null) {
				m_AudioSource.Play();
			}
		}
	}
} // QUARILOR.TriggerSystem
