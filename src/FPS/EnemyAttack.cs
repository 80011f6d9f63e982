/*
 * Implements one attack an Enemy can pick, cycling Ready, Preparing, Attacking, Cooldown and back
 * to Ready on timers taken from EnemyAttackData. Enemy checks IsAvailable, attaches to
 * AttackStateEvent and calls StartAttack; every SetState raises that event before its own entry
 * effects, which is how Enemy mirrors the phases. During Attacking it fires the whole burst in one
 * frame or one shot per BurstDuration. Each shot goes through Attack to a hitscan or a projectile
 * with damage scaled by difficulty. StopAttack forces Cooldown from any phase.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using FPS.Events;

namespace FPS
{
    public class EnemyAttack : MonoBehaviour
    {
        private Transform transform;

        /// <summary>
        /// Set by StartAttack. Preparing, Attacking and bursts play through its attack audio
        /// source, so those phases need it assigned.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private Enemy m_Enemy;
        [SerializeField]
        private EnemyAttackData m_Data;

        [SerializeField]
        [ReadOnly]
        private EnemyAttackState m_State;
        [SerializeField]
        [ReadOnly]
        private TargetInfo m_TargetInfo;


        private float t_StateTimer;

        /// <summary>
        /// Shots fired in the current Attacking phase. It is reset on each entry and capped by
        /// BurstCount.
        /// </summary>
        private int i_BurstCounter = 0;
        private float t_BurstTimer;

        /// <summary>
        /// The target's FLRoot position at StartAttack. Shots aim here when TrackTarget is off, so
        /// they go where the target stood.
        /// </summary>
        private Vector3 m_InitialTargetPosition = Vector3.zero;

        public EnemyAttackData Data
        {
            get
            {
                return m_Data;
            }
        }
        public EnemyAttackState State
        {
            get
            {
                return m_State;
            }
        }

        public delegate void EnemyAttackEventHandler(EnemyAttackState state);
        public event EnemyAttackEventHandler AttackStateEvent;

        private void Awake()
        {
            transform = base.transform;
        }
        private void Start()
        {

        }

        /// <summary>
        /// The range is inclusive. A negative minimum is clamped to 0 and a non-positive maximum
        /// becomes 1000, and both are written back into m_Data. For example, Range (-5, 0) becomes
        /// (0, 1000), and a target 12 units away is in range.
        /// </summary>
        public bool IsAvailable(TargetInfo targetInfo)
        {
            if (targetInfo == null)
            {
                return false;
            }
            if (m_State != EnemyAttackState.Ready)
            {
                return false;
            }
            float distance = Vector3.Distance(transform.position, targetInfo.Transform.position);
            m_Data.Range.Min = Mathf.Max(0f, m_Data.Range.Min);
            if (m_Data.Range.Max <= 0f)
            {
                m_Data.Range.Max = 1000f;
            }
            return distance >= m_Data.Range.Min && distance <= m_Data.Range.Max;
        }
        /// <summary>
        /// m_Enemy is assigned before the checks, even when false is returned. Entering Preparing
        /// raises the event Enemy listens to.
        /// </summary>
        public bool StartAttack(Enemy origin, TargetInfo targetInfo)
        {
            m_Enemy = origin;
            if (targetInfo == null)
            {
                return false;
            }

            if (m_State != EnemyAttackState.Ready)
            {
                return false;
            }

            m_TargetInfo = targetInfo;
            m_InitialTargetPosition = m_TargetInfo.FightLogic.FLRoot.position;

            SetState(EnemyAttackState.Preparing);
            print(m_Enemy.gameObject.name + " ATTACKS " + m_TargetInfo.Transform.name + " WITH " + this.gameObject.name);

            return true;
        }
        /// <summary>
        /// Clears the target, so a shot arriving afterwards only logs a warning. Cooldown is
        /// entered from any phase, including Ready, and restarts the cooldown timer.
        /// </summary>
        public void StopAttack()
        {
            m_TargetInfo = null;
            m_InitialTargetPosition = Vector3.zero;

            SetState(EnemyAttackState.Cooldown);
        }

        /// <summary>
        /// There is no same-state check, so calling it again refills that phase's timer.
        /// </summary>
        private void SetState(EnemyAttackState state)
        {
            m_State = state;

            if (AttackStateEvent != null)
            {
                AttackStateEvent(m_State);
            }

            switch (m_State)
            {
                case EnemyAttackState.Ready:
                    break;
                case EnemyAttackState.Preparing:
                    t_StateTimer = m_Data.PrepareAttackTime;

                    m_Enemy.AudioSourceAttack.clip = m_Data.AudioClipPrepareAttack;
                    m_Enemy.AudioSourceAttack.Play();
                    break;

                case EnemyAttackState.Attacking:
                    m_Enemy.AudioSourceAttack.clip = m_Data.AudioClipAttack;
                    m_Enemy.AudioSourceAttack.Play();
                    // A non-positive AttackDuration falls back to 1 s.
                    t_StateTimer = m_Data.AttackDuration > 0f ? m_Data.AttackDuration : 1f;
                    i_BurstCounter = 0;
                    t_BurstTimer = 0f;
                    break;

                case EnemyAttackState.Cooldown:
                    t_StateTimer = m_Data.AttackCooldownTime;
                    break;
            }
        }

        /// <summary>
        /// The three checks are separate ifs, so entering Attacking runs the Attacking block in the
        /// same frame. With t_BurstTimer at 0, the first burst shot fires at once.
        /// </summary>
        private void Update()
        {
            if (m_State == EnemyAttackState.Preparing)
            {
                if ((t_StateTimer -= Time.deltaTime) < 0f)
                {
                    SetState(EnemyAttackState.Attacking);
                }
            }

            if (m_State == EnemyAttackState.Attacking)
            {
                if ((t_StateTimer -= Time.deltaTime) < 0f)
                {
                    SetState(EnemyAttackState.Cooldown);
                }
                else
                {
                    // A BurstRate of exactly 0 fires all BurstCount shots in one frame and ends
                    // the phase. Otherwise shots are spaced by BurstDuration: with count 3 and 0.2
                    // s they fall near 0, 0.2 and 0.4 s, and the phase still lasts until
                    // AttackDuration ends.
                    if (m_Data.BurstRate == 0f)
                    {
                        for (int i = 0; i < m_Data.BurstCount; i++)
                        {
                            Attack();
                        }
                        SetState(EnemyAttackState.Cooldown);
                    }
                    else
                    {
                        if ((t_BurstTimer -= Time.deltaTime) < 0f)
                        {
                            t_BurstTimer = m_Data.BurstDuration;
                            if (i_BurstCounter < m_Data.BurstCount)
                            {
                                i_BurstCounter++;
                                Attack();

                                m_Enemy.AudioSourceAttack.Play();
                            }
                        }
                    }
                }
            }

            if (m_State == EnemyAttackState.Cooldown)
            {
                if ((t_StateTimer -= Time.deltaTime) < 0f)
                {
                    SetState(EnemyAttackState.Ready);
                }
            }
        }

        /// <summary>
        /// The origin is one unit ahead of AttackRoot. Target spread offsets the aim point in the
        /// target's local space; View spread adds 5% of that offset to the normalized direction.
        /// With no ProjectileData the shot is hitscan.
        /// </summary>
        private void Attack()
        {
            if (m_TargetInfo == null)
            {
                Debug.LogWarning("Enemy target info is null");
                return;
            }
            if (m_TargetInfo.IsValid)
            {
                Vector3 origin = m_Enemy.AttackRoot.position + (m_Enemy.AttackRoot.forward);
                Vector3 targetPosition = Data.TrackTarget ? m_TargetInfo.FightLogic.FLRoot.position : m_InitialTargetPosition;


                if (m_Data.SpreadProjection == WeaponSpreadProjectionType.Target)
                {
                    targetPosition = targetPosition + m_TargetInfo.Transform.TransformVector(m_Data.Spread.GetRandom());
                }

                Vector3 forwardDirection = (targetPosition - origin);

                if (m_Data.SpreadProjection == WeaponSpreadProjectionType.View)
                {
                    forwardDirection.Normalize();
                    forwardDirection = forwardDirection + m_TargetInfo.Transform.TransformVector(m_Data.Spread.GetRandom() * 0.05f);
                }

                if (m_Data.ProjectileData == null)
                {
                    AttackHitscan(origin, forwardDirection);
                }
                else
                {
                    AttackProjectile(origin, forwardDirection);
                }

                if (m_Data.AttackVFXPrefab != null)
                {
                    Instantiate(m_Data.AttackVFXPrefab, m_Enemy.FightLogic.FLRoot.position, m_Enemy.FightLogic.FLRoot.rotation);
                }
            }
        }
        /// <summary>
        /// VeryEasy and Easy halve damage, Hard multiplies it by 1.5, Nightmare by 4, and other
        /// levels leave it unchanged. For example, 10 base damage on Hard becomes 15. A
        /// non-positive HitscanRange is treated as 1000.
        /// </summary>
        private void AttackHitscan(Vector3 origin, Vector3 direction, bool showTracer = true)
        {
            DamageData damageData = new DamageData(m_Data.DamageData);
            GameDifficultyType difficultyType = Singleton<GameController>.Instance.GameSettings.Difficulty;
            switch (difficultyType)
            {
                case GameDifficultyType.VeryEasy:
                case GameDifficultyType.Easy:
                    damageData.BaseDamage *= 0.5f;
                    break;
                case GameDifficultyType.Hard:
                    damageData.BaseDamage *= 1.5f;
                    break;
                case GameDifficultyType.Nightmare:
                    damageData.BaseDamage *= 4f;
                    break;
            }

            FightLogicHelper.ShootHitscan(
                origin,
                direction,
                m_Data.HitscanRange > 0f ? m_Data.HitscanRange : 1000f,
                FightLogicHelper.LAYER_MASK_ENEMY_HITSCAN,
                m_Enemy.FightLogic,
                damageData,
                null,
                false
                );
        }
        /// <summary>
        /// The difficulty scale matches hitscan except that VeryEasy uses 0.25, so 20 base damage
        /// becomes 5. The projectile homes on the target's FLRoot.
        /// </summary>
        private void AttackProjectile(Vector3 origin, Vector3 direction)
        {
            if (m_Data.ProjectileData.ProjectilePrefab == null)
            {
                Debug.LogError("Projectile prefab is null");
                return;
            }
            DamageData damageData = new DamageData(m_Data.DamageData);
            GameDifficultyType difficultyType = Singleton<GameController>.Instance.GameSettings.Difficulty;
            switch (difficultyType)
            {
                case GameDifficultyType.VeryEasy:
                    damageData.BaseDamage *= 0.25f;
                    break;
                case GameDifficultyType.Easy:
                    damageData.BaseDamage *= 0.5f;
                    break;
                case GameDifficultyType.Hard:
                    damageData.BaseDamage *= 1.5f;
                    break;
                case GameDifficultyType.Nightmare:
                    damageData.BaseDamage *= 4f;
                    break;
            }

            Projectile projectileInstance = Instantiate(m_Data.ProjectileData.ProjectilePrefab);
            projectileInstance.m_OwnerFL = m_Enemy.FightLogic;
            projectileInstance.m_HomingTarget = m_TargetInfo.FightLogic.FLRoot;

            FightLogicHelper.ShootProjectile(
                origin,
                direction,
                projectileInstance,
                m_Data.ProjectileData,
                damageData,
                null
                );
        }
    }
}
