/*
 * Serializable curve player. It advances a normalized time from 0 toward 1 and samples three
 * position curves and three rotation curves at that time.
 */
namespace FPS
{
    using UnityEngine;

    [System.Serializable]
    public class AnimationCurve3
    {
        public AnimationCurve m_CurveX;
        public AnimationCurve m_CurveY;
        public AnimationCurve m_CurveZ;
    }
    
    [System.Serializable]
    public class FuckerClass
    {
        public AnimationCurve3 m_PositionCurves;
        public AnimationCurve3 m_RotationCurves;

        public float m_Speed = 1f;
        public float m_RotationMultiplier = 10f;

        public float m_Time = 0f;

        public void Update()
        {
            // m_Time moves linearly toward 1 at m_Speed per second and stops there, so with speed
            // 2 the curves finish in 0.5 seconds; Reset restarts from 0.
            m_Time = Mathf.MoveTowards(m_Time, 1f, m_Speed * Time.deltaTime);
        }

        public void Reset()
        {
            m_Time = 0f;
        }

        public Vector3 PositionValues
        {
            get
            {
                return new Vector3(m_PositionCurves.m_CurveX.Evaluate(m_Time),
                                   m_PositionCurves.m_CurveY.Evaluate(m_Time),
                                   m_PositionCurves.m_CurveZ.Evaluate(m_Time));
            }
        }

        /// <summary>
        /// Curve output is scaled by m_RotationMultiplier, so a curve value of 0.5 gives 5 with the
        /// default of 10.
        /// </summary>
        public Vector3 RotationValues
        {
            get
            {
                return new Vector3(m_RotationCurves.m_CurveX.Evaluate(m_Time),
                                   m_RotationCurves.m_CurveY.Evaluate(m_Time),
                                   m_RotationCurves.m_CurveZ.Evaluate(m_Time)) * m_RotationMultiplier;
            }
        }
    }
}
