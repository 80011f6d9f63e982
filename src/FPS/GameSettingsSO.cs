/*
 * Asset that stores the selected difficulty, Normal by default, and lets GameController change it.
 */
using UnityEngine;

namespace FPS
{
    [CreateAssetMenu(fileName = "GameSettingsSO", menuName = "FPS/Data/Game/GameSettingsSO", order = 0)]
    public class GameSettingsSO : ScriptableObject
    {
        public GameDifficultyType Difficulty { get => m_Difficulty; set => m_Difficulty = value; }
        [SerializeField] private GameDifficultyType m_Difficulty = GameDifficultyType.Normal;
    }
}
