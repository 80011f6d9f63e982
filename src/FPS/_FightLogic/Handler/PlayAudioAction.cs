/*
 * Plays an AudioSource, first swapping in the configured clip if one is set.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS._FightLogic.Handler
{
    [System.Serializable]
    public class PlayAudioActionData
    {
        public AudioSource AudioSource { get { return m_AudioSource; } }
        public AudioClip AudioClip { get { return m_AudioClip; } }

        #region
        [SerializeField, Required]
        AudioSource m_AudioSource = default;
        [SerializeField]
        AudioClip m_AudioClip = default;
        #endregion
    }

    [CreateAssetMenu(fileName = "PlayAudioAction", menuName = "FPS/FightLogic/Handler Actions/PlayAudio", order = 0)]
    public class PlayAudioAction : FightLogicHandlerAction
    {
        public override void Execute<T>(T actionData)
        {
            base.Execute(actionData);
            PlayAudioActionData data = (PlayAudioActionData)(object)actionData;
            // With no clip set, the source plays whatever clip it already holds. An assigned clip
            // stays on the source for later plays. Play restarts a source that is already playing.
            if (data.AudioClip != null)
            {
                data.AudioSource.clip = data.AudioClip;
            }
            data.AudioSource.Play();
        }
    }
}
