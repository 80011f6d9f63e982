// Stand-in for the Unity engine (UnityEngine.AudioClip): a blank placeholder sound with a name and a length; no audio data.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        private AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length => m_Length;

        /// <summary>For the host: a placeholder clip of the given length in seconds (not Unity's Create overload).</summary>
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, m_Length = length };
        }
    }
}
