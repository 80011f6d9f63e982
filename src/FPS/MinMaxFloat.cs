using System;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// A float range; the values are not kept in order, so Min may exceed Max.
    /// </summary>
    [Serializable]
    public class MinMaxFloat
    {
        [SerializeField] private float m_Min;
        [SerializeField] private float m_Max;

        public float Min { get { return m_Min; } set { m_Min = value; } }
        public float Max { get { return m_Max; } set { m_Max = value; } }

        public MinMaxFloat()
        {
        }

        public MinMaxFloat(float min, float max)
        {
            m_Min = min;
            m_Max = max;
        }
    }
}
