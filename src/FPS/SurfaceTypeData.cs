/*
 * Describes one kind of surface as an asset. SurfaceHelper.CheckEffects hurts a toucher only when
 * BaseDamage is above zero, and a positive DamagePerSec turns that into lasting damage.
 */
using UnityEngine;

namespace FPS
{
    [CreateAssetMenu(fileName = "SurfaceType", menuName = "FPS/SO/Types/SurfaceTypeData", order = 0)]
    public class SurfaceTypeData : ScriptableObject
    {
        [SerializeField] private SurfaceType m_SurfaceType;
        [SerializeField] private DamageData m_DamageData;
        [SerializeField] private float m_DamagePerSec;

        public SurfaceType SurfaceType => this.m_SurfaceType;
        public DamageData DamageData => this.m_DamageData;
        public float DamagePerSec => this.m_DamagePerSec;
    }
}
