using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Small object for general info on the game,
    /// like version and all.
    /// </summary>
    [CreateAssetMenu(fileName = "GameInfo", menuName = "FPS/GameInfo", order = 0)]
    public class GameInfo : ScriptableObject
    {
        /// <summary>
        /// Version details kept as an asset.
        /// </summary>
        public string VersionName => m_VersionName;
        [SerializeField] private string m_VersionName = "";
        public string Version => m_Version;
        [SerializeField] private string m_Version = "1.0";
        public int Build => m_Build;
        [SerializeField] private int m_Build = 0;
    }

}
