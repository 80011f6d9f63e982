/*
 * Asset of tuning values for one enemy kind: detection radii and field of view, state timings,
 * movement speeds, the attack cooldown range and a clip for each voiced state. Every setting is
 * exposed read-only, so many enemies can share one asset without changing it. Init hands the
 * asset's fight logic data to a FightLogic and returns the asset so the call can be chained.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace FPS.Data
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "EnemyData", menuName = "FPS/Data/EnemyData", order = 0)]
    public class EnemyData : ScriptableObject
    {
        #region serializable fields
        /// <summary>
        /// Handed to FightLogic.Init by Init below.
        /// </summary>
        [SerializeField]
        FightLogicData m_FightLogicData;

        [Title("General")]
        [SerializeField]
        float m_AwarenessRadius = 25f;
        [SerializeField]
        float m_EngagementRadius = 50f;
        [SerializeField]
        float m_FieldOfView = 90f;
        [SerializeField]
        float m_EvaluatingDuration = 1f;
        [SerializeField]
        float m_StartSearchingDelay = 1f;
        [SerializeField]
        float m_SearchingDuration = 2f;
        [SerializeField]
        float m_PainRecoveryTime = 0.5f;
        [SerializeField]
        float m_StunRecoveryTime = 2f;

        [Title("Navigation")]
        [SerializeField]
        float m_MoveSpeed = 1f;
        [SerializeField]
        float m_AngularSpeed = 180f;

        [Title("Attack")]
        [SerializeField, Tooltip("Seconds")]
        float m_AttackCooldownMin = 2f;
        [SerializeField, Tooltip("Seconds")]
        float m_AttackCooldownMax = 4f;

        [Title("Audio")]
        [SerializeField]
        AudioClip m_AudioClipIdle;
        [SerializeField]
        AudioClip m_AudioClipWakeup;
        [SerializeField]
        AudioClip m_AudioClipEngage;
        [SerializeField]
        AudioClip m_AudioClipSearch;
        [SerializeField]
        AudioClip m_AudioClipPrepareAttack;
        [SerializeField]
        AudioClip m_AudioClipAttack;
        [SerializeField]
        AudioClip m_AudioClipPain;
        [SerializeField]
        AudioClip m_AudioClipDeath;
        #endregion

        #region getters / setters
        public FightLogicData FightLogicData { get { return m_FightLogicData; } }
        public float AwarenessRadius { get { return m_AwarenessRadius; } }
        public float EngagementRadius { get { return m_EngagementRadius; } }
        public float FieldOfView { get { return m_FieldOfView; } }
        /// <summary>
        /// These property names differ from their field names (EvaluationDuration,
        /// StartSearchDelay, SearchDuration), so search for both when renaming.
        /// </summary>
        public float EvaluationDuration { get { return m_EvaluatingDuration; } }
        public float StartSearchDelay { get { return m_StartSearchingDelay; } }
        public float SearchDuration { get { return m_SearchingDuration; } }
        public float PainRecoveryTime { get { return m_PainRecoveryTime; } }
        public float StunRecoveryTime { get { return m_StunRecoveryTime; } }
        public float MoveSpeed { get { return m_MoveSpeed; } }
        public float AngularSpeed { get { return m_AngularSpeed; } }
        /// <summary>
        /// A negative inspector value reads as zero here: a minimum of -1 is reported as 0.
        /// </summary>
        public float AttackCooldownMin { get { return Mathf.Max(0.0f, m_AttackCooldownMin); } }
        public float AttackCooldownMax { get { return Mathf.Max(0.0f, m_AttackCooldownMax); } }
        /// <summary>
        /// Draws a new value on every read by calling Random.Range on the raw fields, inclusive of
        /// both ends for floats. With the defaults 2 and 4, one read may give 2.7 and the next 3.9,
        /// so callers that need a stable value must cache it.
        /// </summary>
        public float AttackCooldown { get { return Random.Range(m_AttackCooldownMin, m_AttackCooldownMax); } }

        public AudioClip AudioClipIdle => m_AudioClipIdle;
        public AudioClip AudioClipWakeup => m_AudioClipWakeup;
        public AudioClip AudioClipEngage => m_AudioClipEngage;
        public AudioClip AudioClipSearch => m_AudioClipSearch;
        public AudioClip AudioClipPrepareAttack => m_AudioClipPrepareAttack;
        public AudioClip AudioClipAttack => m_AudioClipAttack;
        public AudioClip AudioClipPain => m_AudioClipPain;
        public AudioClip AudioClipDeath => m_AudioClipDeath;
        #endregion

        #region public
        /// <summary>
        /// Configures the given FightLogic from this asset and returns the asset, so setup can be
        /// written as one expression. The FightLogic is dereferenced directly, so it must not be
        /// null.
        /// </summary>
        public EnemyData Init(FightLogic fightLogic)
        {
            fightLogic.Init(m_FightLogicData);
            return this;
        }
        #endregion
    }
}
