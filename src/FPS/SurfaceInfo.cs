/*
 * Attaches a SurfaceTypeData asset to a scene object so surface checks can read it.
 */
using UnityEngine;

namespace FPS
{
    public class SurfaceInfo : MonoBehaviour
    {
        [SerializeField] private SurfaceTypeData m_SurfaceTypeData;
        public SurfaceTypeData SurfaceTypeData => this.m_SurfaceTypeData;
    }
}
