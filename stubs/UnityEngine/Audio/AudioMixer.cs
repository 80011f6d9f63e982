// Stand-in for the Unity engine (UnityEngine.Audio.AudioMixer, AudioMixerGroup): a mixer only keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

        /// <summary>Stores the value under the parameter name; every name is taken as exposed.</summary>
        public bool SetFloat(string name, float value)
        {
            m_Values[name] = value;
            return true;
        }

        /// <summary>The value last set under the name; false when none was.</summary>
        public bool GetFloat(string name, out float value)
        {
            return m_Values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
