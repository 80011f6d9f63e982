/*
 * A singleton that starts background music. In Start it asks the music database for the asset
 * named by m_StartTrack under "music" and, if the asset is found, plays it on its own source.
 * Nothing plays when the lookup fails. Awake and Update are empty.
 */
using UnityEngine;
using UnityEngine.Audio;

using QUARILOR.AssetsManager;

namespace FPS.Audio
{
    public class AudioController : Singleton<AudioController>
    {
        /// <summary>
        /// Exposed read-only through Data, so other code can adjust volumes but not swap the asset.
        /// </summary>
        [SerializeField] private AudioControllerData m_Data = null;
        public AudioControllerData Data => m_Data;

        public AudioMixer m_AudioMixer;
        public AudioSource m_AudioSource;
        public AudioClipCollectionManager m_AudioClipCollectionManager;

        public AssetDatabase m_MusicDatabase;

        [SerializeField] string m_StartTrack = "";

        private void Awake()
        {
        }

        private void Start()
        {
            AudioClip clip = null;
            if (m_MusicDatabase.GetAsset("music", m_StartTrack, out clip)) {
                m_AudioSource.clip = clip;
                m_AudioSource.Play();
            }
        }

        private void Update()
        {
        }
    }
}
