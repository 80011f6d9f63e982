/*
 * Asset holding one explosion's tuning: damage, radius, falloff curve, sound, detonation delay and
 * a prefab. Explosion reads these values through the read-only properties.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;


namespace FPS
{
    [Serializable, CreateAssetMenu(fileName = "ExplosionData", menuName = "FPS/Data/ExplosionData", order = 0)]
    public class ExplosionData : ScriptableObject
    {
        [SerializeField] private DamageData m_DamageData;
        public DamageData DamageData => m_DamageData;
        [SerializeField, Range(1f, 10f)] private float m_Radius = 1f;
        /// <summary>
        /// Sampled with distance divided by radius, so x runs from 0 at the center to 1 at the rim.
        /// </summary>
        [SerializeField] private AnimationCurve m_DamageFalloffCurve = new AnimationCurve();
        [SerializeField] private AudioClip m_ClipExplode;
        [SerializeField, MinValue(0f)] private float m_ExplosionDelay;
        [SerializeField] private Explosion m_ExplosionPrefab;

        public AnimationCurve DamageFalloffCurve => m_DamageFalloffCurve;
        public float Radius => m_Radius;
        public AudioClip AudioClipExplode => m_ClipExplode;
        public float ExplosionDelay => m_ExplosionDelay;
        public Explosion ExplosionPrefab => m_ExplosionPrefab;
    }
}
