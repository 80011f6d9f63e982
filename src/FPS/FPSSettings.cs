using UnityEngine;

namespace FPS
{
    [CreateAssetMenu(fileName = "FPSSettings", menuName = "FPS/Settings/FPS Settings", order = 0)]
    public class FPSSettings : ScriptableObject
    {
        [SerializeField] private int m_TargetFrameRate = 60; // frame rate target
        [SerializeField] private bool m_VSync = true; // enable or disable vsync
        public int TargetFrameRate { get => this.m_TargetFrameRate; set => this.m_TargetFrameRate = value; }
        public bool VSync { get => this.m_VSync; set => this.m_VSync = value; }

        /// <summary>
        /// Applies the frame rate and the VSync choice to the quality settings.
        /// </summary>
        public void Init()
        {
            Application.targetFrameRate = this.m_TargetFrameRate;
            QualitySettings.vSyncCount = this.m_VSync ? 1 : 0;
        }
    }
}
