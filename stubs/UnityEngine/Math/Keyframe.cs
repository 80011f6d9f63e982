// Stand-in for the Unity engine's math types (UnityEngine.Keyframe): plain values, not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>One key of an AnimationCurve: a value at a time. (No tangents: the stand-in's curves are linear.)</summary>
    [Serializable]
    public struct Keyframe
    {
        [SerializeField] private float m_Time;
        [SerializeField] private float m_Value;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
        }

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }
}
