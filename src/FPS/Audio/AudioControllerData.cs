/*
 * Stores master, music and SFX volumes as values from 0 to 1 in an asset. Each setter clamps the
 * value and pushes it to the mixer as attenuation.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace FPS.Audio
{
    [CreateAssetMenu(fileName = "AudioControllerData", menuName = "FPS/AudioController/AudioControllerData")]
    public class AudioControllerData : ScriptableObject
    {
        public float MasterVolume
        {
            get
            {
                return m_MasterVolume;
            }
            set
            {
                // Clamping first keeps the decibel value between -80 and 0.
                m_MasterVolume = Mathf.Clamp(value, 0f, 1f);
                // The mapping is linear in decibels: 1 gives 0, 0.5 gives -40, and 0 gives -80.
                // The mixer must expose a parameter with exactly this name.
                m_AudioMixer.SetFloat("MasterVolume", (1f - m_MasterVolume) * -80f);
            }
        }

        public float MusicVolume
        {
            get
            {
                return m_MusicVolume;
            }
            set
            {
                m_MusicVolume = Mathf.Clamp(value, 0f, 1f);
                m_AudioMixer.SetFloat("MusicVolume", (1f - m_MusicVolume) * -80f);
            }
        }

        public float SFXVolume
        {
            get
            {
                return m_SFXVolume;
            }
            set
            {
                m_SFXVolume = Mathf.Clamp(value, 0f, 1f);
                m_AudioMixer.SetFloat("SFXVolume", (1f - m_SFXVolume) * -80f);
            }
        }

        /// <summary>
        /// Every volume setter writes to this mixer, so it must be assigned before any volume is
        /// set.
        /// </summary>
        [SerializeField] private AudioMixer m_AudioMixer = null;

        /// <summary>
        /// Values edited in the inspector reach the mixer only when a setter runs.
        /// </summary>
        [SerializeField] [Range(0f, 1f)] private float m_MasterVolume = 1f;
        [SerializeField] [Range(0f, 1f)] private float m_MusicVolume = 1f;
        [SerializeField] [Range(0f, 1f)] private float m_SFXVolume = 1f;
    }
}
