// Stand-in for the Unity engine (UnityEngine.AudioSource): no sound is made; it is "playing" for its clip's length
// (or on and on when looping), measured in game time.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private AudioMixerGroup m_OutputAudioMixerGroup;

        // Play state is not copied by Instantiate, as in the engine.
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_StartTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public AudioMixerGroup outputAudioMixerGroup
        {
            get { return m_OutputAudioMixerGroup; }
            set { m_OutputAudioMixerGroup = value; }
        }

        /// <summary>True from the (possibly delayed) start until the clip's length has passed; always while looping.</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Clip == null || !isActiveAndEnabled || Time.time < m_StartTime)
                {
                    return false;
                }
                return m_Loop || Time.time < m_StartTime + m_Clip.length;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        /// <summary>Starts playing the clip after delay seconds.</summary>
        public void PlayDelayed(float delay)
        {
            // As in the engine, a source without a clip or that is not active and enabled does not play.
            if (m_Clip == null || !isActiveAndEnabled)
            {
                return;
            }
            m_Playing = true;
            m_StartTime = Time.time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        private void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
