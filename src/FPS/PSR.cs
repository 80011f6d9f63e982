/*
 * Works as an accumulator: a caller clears it, then adds each offset, so Position and EulerAngles
 * end up holding the sums.
 */
using System;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// A position and euler-angle pair, used as an offset that animations add up each frame.
    /// </summary>
    [Serializable]
    public class PSR
    {
        [SerializeField] private Vector3 m_Position = Vector3.zero;
        [SerializeField] private Vector3 m_EulerAngles = Vector3.zero;

        public Vector3 Position { get { return m_Position; } set { m_Position = value; } }
        public Vector3 EulerAngles { get { return m_EulerAngles; } set { m_EulerAngles = value; } }

        /// <summary>
        /// Resets both to zero; without this, the sums keep growing across calls.
        /// </summary>
        public void Clear()
        {
            m_Position = Vector3.zero;
            m_EulerAngles = Vector3.zero;
        }

        /// <summary>
        /// Sums component by component, so euler angles add as plain vectors and are not composed
        /// as rotations: (0,90,0) plus (0,90,0) gives (0,180,0), with no wrapping.
        /// </summary>
        public void Add(PSR other)
        {
            AddPosition(other.Position);
            AddEulerAngles(other.EulerAngles);
        }

        public void AddPosition(Vector3 position)
        {
            m_Position += position;
        }

        public void AddEulerAngles(Vector3 eulerAngles)
        {
            m_EulerAngles += eulerAngles;
        }
    }
}
