/*
 * Describes a horizontal and a vertical spread range and samples a random offset within them.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS
{
    [Serializable]
    public class WeaponSpread
    {
        [SerializeField, Tooltip("Min = Left, Max = Right")]
        private MinMaxFloat m_Horizontal = new MinMaxFloat();
        public MinMaxFloat Horizontal => m_Horizontal;

        [SerializeField, Tooltip("Min = Bottom, Max = Top")]
        private MinMaxFloat m_Vertical = new MinMaxFloat();
        public MinMaxFloat Vertical => m_Vertical;

        public Vector3 GetRandom()
        {
            // Each axis uses Random.Range on floats, which includes both ends, and z stays 0:
            // ranges of -1 to 1 and 0 to 2 could give (0.5, 1.3, 0).
            return new Vector3(
                UnityEngine.Random.Range(m_Horizontal.Min, m_Horizontal.Max),
                UnityEngine.Random.Range(m_Vertical.Min, m_Vertical.Max));
        }
    }
}
