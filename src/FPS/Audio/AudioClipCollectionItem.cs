/*
 * Plays a keyed sound, choosing either one fixed clip or a random clip from a list, on an audio
 * source. The loop flag is applied before each start. The parameterless Play forwards the item's
 * own source to the overload, so both paths share the same null-source check and the same clip
 * choice. Stop acts only on the item's own source.
 */
using UnityEngine;

using System.Collections.Generic;

namespace FPS.Audio
{
    [System.Serializable]
    public class AudioClipCollectionItem
    {
        public string Key { get { return m_Key; } }
        [SerializeField] private string m_Key = "";

        public AudioSource AudioSource { get { return m_AudioSource; } set { m_AudioSource = value; } }
        [SerializeField] private AudioSource m_AudioSource = null;

        public AudioClip AudioClip { get { return m_AudioClip; } set { m_AudioClip = value; } }
        [SerializeField] private AudioClip m_AudioClip = null;
        [SerializeField] private List<AudioClip> m_ClipList = new List<AudioClip>();

        [SerializeField] private bool m_Loop = false;

        public AudioClipCollectionItem(string key, AudioClip audioClip = null, AudioSource defaultAudioSource = null)
        {
            m_Key = key;
            // The clip goes into the list, not the single-clip field, so Play reaches it through
            // the random branch. A null argument is still added, which leaves the list with a
            // count of 1.
            m_ClipList.Add(audioClip);
            m_AudioSource = defaultAudioSource;
        }

        public AudioClipCollectionItem(string key, List<AudioClip> audioClips, AudioSource defaultAudioSource)
        {
            m_Key = key;
            m_ClipList.AddRange(audioClips);
            m_AudioSource = defaultAudioSource;
        }

        public void Play()
        {
            Play(m_AudioSource);
        }

        /// <summary>
        /// Plays on the given source instead of the item's own, with the item's clip choice and
        /// loop setting.
        /// </summary>
        public void Play(AudioSource audioSource)
        {
            if (audioSource == null)
            {
                GameLog.DebugLogError("AudioClipCollectionItem [" + m_Key + "] has no audio source");
                return;
            }

            //if there are no clips to play, we just stop here
            if (m_AudioClip == null && m_ClipList.Count == 0)
            {
                return;
            }

            //just use the given clip
            if (m_AudioClip != null)
            {
                audioSource.clip = m_AudioClip;
            }
            //select one random clip from the list
            else
            {
                // The integer overload of Random.Range excludes the maximum, so a list of 3 clips
                // yields index 0, 1 or 2.
                audioSource.clip = m_ClipList[Random.Range(0, m_ClipList.Count)];
            }

            // Loop is set before Play so that this playback uses it, and the source keeps this
            // clip and loop value afterwards.
            audioSource.loop = m_Loop;
            audioSource.Play();
        }

        public void Stop()
        {
            // This stops only the item's own source; a playback started through Play(AudioSource)
            // on another source keeps running.
            m_AudioSource.Stop();
        }
    }
}
