/*
 * Asset holding a projectile's tuning, which Projectile reads for speed, homing, lifetime and
 * sounds, plus the prefab to spawn.
 */
using UnityEngine;
using QUARILOR.Pooling;
using Sirenix.OdinInspector;

namespace FPS
{
	[CreateAssetMenu(fileName = "ProjectileData", menuName = "FPS/Weapon Controller/ProjectileData", order = 0)]
	public class ProjectileData : ScriptableObject
	{
		/// <summary>
		/// Units per second; Projectile multiplies it by frame time.
		/// </summary>
		[SerializeField, MinValue(0)] private float m_Speed = 10;

        [SerializeField] private bool m_Homing;
        /// <summary>
        /// Scales the per-frame steering step in both homing modes, so zero means no turning.
        /// </summary>
        [SerializeField, MinValue(0)] private float m_HomingStrength;
        /// <summary>
        /// Picks how Projectile steers. Types it has no case for keep their course.
        /// </summary>
        [SerializeField] private ProjectileHomingType m_HomingType;

        /// <summary>
        /// Seconds before Projectile disables itself if nothing was hit.
        /// </summary>
        [SerializeField] private float m_Lifetime = 1;

        [SerializeField] private AudioClip m_AudioClipLaunch;
        /// <summary>
        /// Looped while the projectile flies; the impact clip plays once at the hit point.
        /// </summary>
        [SerializeField] private AudioClip m_AudioClipTravel;
        [SerializeField] private AudioClip m_AudioClipImpact;

        [SerializeField] private Projectile m_ProjectilePrefab;


        public float Speed { get { return m_Speed; } }
        public bool Homing { get { return m_Homing; } }
        public float HomingStrength { get { return m_HomingStrength; } }
        public ProjectileHomingType HomingType { get { return m_HomingType; } }
        public float Lifetime { get { return m_Lifetime; } }

        public AudioClip AudioClipLaunch { get { return m_AudioClipLaunch; } }
        public AudioClip AudioClipTravel { get { return m_AudioClipTravel; } }
        public AudioClip AudioClipImpact { get { return m_AudioClipImpact; } }

        public Projectile ProjectilePrefab { get { return m_ProjectilePrefab; } }
    }
}
