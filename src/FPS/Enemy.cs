/*
 * Runs one enemy through a state machine of Idle, Evaluating, Engaging, Searching, the two attack
 * phases, Pain, Stunned and Dead. Inputs arrive as Unity callbacks and events: the trigger
 * callbacks flag when the player is near, player gunfire and FightLogic damage push the enemy
 * toward Evaluating or Engaging, and Update counts down per-state timers and turns them into
 * transitions. SetState applies each state's entry effects to the NavMeshAgent, Animator, audio
 * and timers. When the cooldown runs out, an attack is picked from the EnemyAttack components, and
 * its phase events are mapped back onto PrepareAttack, Attack and Engaging.
 */
using static FPS.FPSControllers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Sirenix.OdinInspector;
using FPS.Events;
using FPS.Data;

namespace FPS
{
    public class Enemy : MonoBehaviour
    {
        //References
        private Transform transform;

        [SerializeField]
        [Required]
        [GUIColor(0, 1, 0, 1)]
        private EnemyTypeSO m_EnemyType;
        /// <summary>
        /// Init is called with this enemy's FightLogic in Start. It supplies the speeds, radii,
        /// timings and default audio that the states read.
        /// </summary>
        [SerializeField]
        [Required]
        [GUIColor(0, 1, 1, 1)]
        private EnemyData m_Data;
        [SerializeField]
        private Collider m_Collider;
        /// <summary>
        /// Its radius is AwarenessRadius outside combat and grows to EngagementRadius on entering
        /// Engaging. The trigger callbacks below keep m_IsPlayerInRadius in step with the player
        /// entering and leaving it.
        /// </summary>
        [SerializeField]
        private SphereCollider m_AwarenessTrigger;
        [SerializeField]
        private FightLogic m_FightLogic;
        /// <summary>
        /// Tilted toward the ground normal in Update when m_GroundAlign is set. The outer transform
        /// only ever gets a yaw.
        /// </summary>
        [SerializeField]
        private Transform m_ModelRoot;
        [SerializeField]
        private Animator m_Animator;
        [SerializeField]
        private AnimatorOverrideController m_AnimatorOverride;
        [SerializeField]
        private AudioSource m_AudioSource;
        [SerializeField]
        private AudioSource m_AudioSourceAttack;

        [Title("Navigation")]
        [SerializeField]
        private NavMeshAgent m_NavMeshAgent;
        [SerializeField]
        private bool m_IsStationary;
        [SerializeField]
        private bool m_GroundAlign;
        /// <summary>
        /// Used as a per-second lerp factor. At 10 and 60 fps each frame moves about 0.17 of the
        /// way to the ground rotation; zero or less snaps at once.
        /// </summary>
        [SerializeField]
        private float m_GroundAlignSpeed = 10f;
        [SerializeField]
        private Transform m_ProjectileRoot;

        private Vector3 m_StartPosition = Vector3.zero;


        /// <summary>
        /// SetState returns early when asked for this same state, so entry effects and timers are
        /// not re-applied.
        /// </summary>
        [Title("State")]
        [SerializeField]
        [ReadOnly]
        private EnemyState m_EnemyState;
        [SerializeField]
        [ReadOnly]
        private TargetInfo m_TargetInfo = new TargetInfo();
        /// <summary>
        /// Recorded by SetState before each change. Searching reads it to decide between resuming
        /// Engaging and re-evaluating.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private EnemyState m_EnemyStateLast;
        //Timers
        private float t_EvaluateTimer;
        /// <summary>
        /// Time Engaging may go without a visible, attackable target before switching to Searching.
        /// It is set only on entering Engaging.
        /// </summary>
        private float t_StartSearchTimer;
        /// <summary>
        /// Time spent walking to the last known position without seeing the target before giving up
        /// to Idle.
        /// </summary>
        private float t_SearchDurationTimer;
        /// <summary>
        /// Counted down only while Engaging with a visible, attackable target. It is refilled by
        /// hits from an attacker and by both attack phases.
        /// </summary>
        private float t_AttackCooldownTimer;
        /// <summary>
        /// Pain and stun use fixed 1 s and 2 s recoveries set in SetState, not values from m_Data.
        /// </summary>
        private float t_PainRecoverTimer;
        private float t_StunRecoverTimer;
        /// <summary>
        /// Gates player detection in UpdateTarget. It is written only by the trigger callbacks.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private bool m_IsPlayerInRadius;

        [Title("Attacks")]
        [SerializeField]
        private Transform m_AttackRoot;
        /// <summary>
        /// Candidates for StartAttack. Any entry whose IsAvailable is true can be chosen.
        /// </summary>
        [SerializeField]
        [GUIColor(0f, 0.8f, 1f, 1f)]
        private List<EnemyAttack> m_AttackList = new List<EnemyAttack>();
        [SerializeField]
        private EnemyAttack m_ActiveAttack;
        /// <summary>
        /// Rebuilt from scratch on each StartAttack call. It is serialized only for inspection.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private List<EnemyAttack> m_AvailableAttacks = new List<EnemyAttack>();

        public FightLogic FightLogic
        {
            get
            {
                return m_FightLogic;
            }
        }

        private void PlayAnimation(string state)
        {
            if (m_Animator != null)
            {
                m_Animator.Play(state);
            }
        }

        public AudioSource AudioSourceAttack
        {
            get
            {
                return m_AudioSourceAttack;
            }
        }

        /// <summary>
        /// Uses the general audio source. Replacing the clip cuts off whatever was playing, and
        /// looping clips keep going until another state swaps them.
        /// </summary>
        private void PlayAudioClip(AudioClip clip, bool loop = false)
        {
            PlayAudioClip(m_AudioSource, clip, loop);
        }
        private void PlayAudioClip(AudioSource audioSource, AudioClip clip, bool loop = false)
        {
            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.Play();
        }

        private void Awake()
        {
            //Component-References
            transform = base.transform;
            // Taken before OnEnable, whose Idle walks back to it.
            m_StartPosition = transform.position;

            // Each instance gets its own override controller, so the per-attack clip swaps in
            // PrepareAttack and Attack change only this enemy's Animator.
            m_AnimatorOverride = new AnimatorOverrideController(m_Animator.runtimeAnimatorController);
            m_Animator.runtimeAnimatorController = m_AnimatorOverride;
        }
        /// <summary>
        /// Init runs first, then the agent speeds and the trigger radius are taken from m_Data.
        /// </summary>
        private void Start()
        {
            m_Data.Init(m_FightLogic);
            m_NavMeshAgent.speed = m_Data.MoveSpeed;
            m_NavMeshAgent.angularSpeed = m_Data.AngularSpeed;
            m_AwarenessTrigger.isTrigger = true;
            m_AwarenessTrigger.radius = m_Data.AwarenessRadius;
        }

        /// <summary>
        /// Runs on each enable. It resets state, target and FightLogic before attaching handlers,
        /// so a re-enabled enemy starts fresh rather than in its previous state.
        /// </summary>
        private void OnEnable()
        {
            // This is skipped when the enemy is already Idle, so in that case none of the Idle
            // entry effects run here.
            SetState(EnemyState.Idle);
            m_TargetInfo.Reset();
            m_FightLogic.Restore();
            GetComponent<Collider>().enabled = true;

            EventManager.WeaponEvents.PlayerWeaponFiredEvent += EventManager_PlayerWeaponFiredEvent;
            EventManager.EnemyStateEvent += EventManager_EnemyStateEvent;
            m_FightLogic.DamageTakenEvent += M_FightLogic_DamageTakenEvent;
            m_FightLogic.DeathEvent += M_FightLogic_OnDeathEvent;
        }
        /// <summary>
        /// Detaches exactly the four handlers OnEnable attached, so a disabled enemy ignores global
        /// weapon and state events.
        /// </summary>
        private void OnDisable()
        {
            GetComponent<Collider>().enabled = false;

            EventManager.WeaponEvents.PlayerWeaponFiredEvent -= EventManager_PlayerWeaponFiredEvent;
            EventManager.EnemyStateEvent -= EventManager_EnemyStateEvent;
            m_FightLogic.DamageTakenEvent -= M_FightLogic_DamageTakenEvent;
            m_FightLogic.DeathEvent -= M_FightLogic_OnDeathEvent;
        }
        /// <summary>
        /// Inclusive: a distance exactly equal to radius counts as inside.
        /// </summary>
        private bool CheckIsInRadius(Transform otherTransform, float radius)
        {
            return Vector3.Distance(transform.position, otherTransform.position) <= radius;
        }









        /// <summary>
        /// Gunfire alerts the enemy only when the player is within EngagementRadius and inside
        /// FieldOfView. Only calm states react; an enemy that is engaging, attacking, hurt, stunned
        /// or dead ignores shots. From Evaluating, SetState(Evaluating) is a no-op, so the
        /// evaluation timer is not restarted.
        /// </summary>
        private void EventManager_PlayerWeaponFiredEvent(Weapon weapon)
        {
            if (CheckIsInRadius(PlayerController.transform, m_Data.EngagementRadius) == false)
            {
                return;
            }

            if (FightLogicHelper.CheckInSight(transform, PlayerController.transform, m_Data.FieldOfView) == false)
            {
                return;
            }
            switch (m_EnemyState)
            {
                case EnemyState.Idle:
                case EnemyState.Evaluating:
                case EnemyState.Searching:
                    m_TargetInfo.Set(PlayerController.transform, PlayerController.FightLogic);

                    SetState(EnemyState.Evaluating);
                    break;
            }
        }
        /// <summary>
        /// Order matters here: the target is chosen first, then pain is rolled, then stun, and each
        /// roll returns on success. A single hit therefore causes at most one of them. For example,
        /// with PainChance 0.3 and a roll of 0.25 the enemy enters Pain and stun is never rolled.
        /// </summary>
        private void M_FightLogic_DamageTakenEvent(DamageInfo damageInfo)
        {
            if (m_FightLogic.IsAlive == false)
            {
                return;
            }

            if (m_EnemyState == EnemyState.Dead)
            {
                return;
            }

            //DECIDE TARGET
            if (damageInfo.Attacker != null && damageInfo.Attacker != m_FightLogic)
            {
                if (damageInfo.Attacker != m_TargetInfo.FightLogic)
                {
                    m_TargetInfo.Set(damageInfo.Attacker);
                    t_AttackCooldownTimer = m_Data.AttackCooldown;
                }
                SetState(EnemyState.Engaging);
                // Every hit from an attacker restarts the full cooldown, which delays the next
                // StartAttack.
                t_AttackCooldownTimer = m_Data.AttackCooldown;
            }

            //DECICDE PAIN
            if (m_EnemyState != EnemyState.Pain)
            {
                if (!m_Data.FightLogicData.ImmuneToPain)
                {
                    // The > 0 check keeps a chance of 0 from ever triggering, even though
                    // Random.Range can return exactly 0.
                    if (damageInfo.DamageData.PainChance > 0f
                    && damageInfo.DamageData.PainChance >= Random.Range(0f, 1f))
                    {
                        SetState(EnemyState.Pain);
                        return;
                    }
                }
            }

            //DECIDE STUN
            if (m_EnemyState != EnemyState.Stunned)
            {
                if (!m_Data.FightLogicData.ImmuneToStun)
                {
                    if (damageInfo.DamageData.StunChance > 0f
                        && damageInfo.DamageData.StunChance >= Random.Range(0f, 1f))
                    {
                        SetState(EnemyState.Stunned);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// The state changes before the global kill event is raised.
        /// </summary>
        private void M_FightLogic_OnDeathEvent()
        {
            SetState(EnemyState.Dead);
            EventManager.CombatEvents.InvokeEnemyKilledEvent();
        }



        private void EventManager_EnemyStateEvent(Enemy otherEnemy, EnemyState otherEnemyState)
        {

        }







        public Transform ProjectileRoot
        {
            get
            {
                return m_ProjectileRoot;
            }
        }

        public EnemyState State
        {
            get
            {
                return m_EnemyState;
            }
        }
        public EnemyState StateLast
        {
            get
            {
                return m_EnemyStateLast;
            }
        }
        /// <summary>
        /// silent only suppresses audio, and no call here passes it. EnemyStateEvent is raised
        /// before the entry effects below are applied.
        /// </summary>
        private void SetState(EnemyState state, bool silent = false)
        {
            if (m_EnemyState == state)
            {
                return;
            }

            m_EnemyStateLast = m_EnemyState;
            m_EnemyState = state;

            EventManager._EnemyStateEvent(this, state);

            switch (m_EnemyState)
            {
                case EnemyState.Idle:
                    // The agent is re-enabled because Dead disables it. The enemy then walks back
                    // to where it stood in Awake.
                    m_NavMeshAgent.enabled = true;
                    m_NavMeshAgent.isStopped = false;
                    m_NavMeshAgent.SetDestination(m_StartPosition);
                    
                    m_Collider.enabled = true;

                    m_Animator.Play("Idle");
                    if (!silent) PlayAudioClip(m_Data.AudioClipIdle, true);

                    StopAttack();
                    m_TargetInfo.Reset();
                    // Shrinks the awareness trigger back from the engagement size set by Engaging.
                    m_AwarenessTrigger.radius = m_Data.AwarenessRadius;
                    break;
                case EnemyState.Evaluating:

                    m_NavMeshAgent.isStopped = true;

                    m_Animator.Play("Wakeup");
                    if (!silent) PlayAudioClip(m_Data.AudioClipWakeup);

                    StopAttack();
                    // Update counts this down only while the target stays valid and visible, so
                    // this is the delay before aggro.
                    t_EvaluateTimer = m_Data.EvaluationDuration;
                    break;
                case EnemyState.Engaging:
                    m_NavMeshAgent.isStopped = false;
                    m_Animator.Play("Engage");
                    if (!silent) PlayAudioClip(m_Data.AudioClipEngage);
                    // The larger trigger keeps the player flagged in radius over a wider area once
                    // combat has started.
                    m_AwarenessTrigger.radius = m_Data.EngagementRadius;
                    t_StartSearchTimer = m_Data.StartSearchDelay;
                    break;
                case EnemyState.Searching:
                    m_NavMeshAgent.isStopped = false;
                    // LastKnownPosition is refreshed every frame while Engaging, so this is where
                    // the target was last chased.
                    m_NavMeshAgent.SetDestination(m_TargetInfo.LastKnownPosition);

                    m_Animator.Play("Walk");
                    if (!silent) PlayAudioClip(m_Data.AudioClipSearch);

                    StopAttack();
                    t_SearchDurationTimer = m_Data.SearchDuration;
                    break;
                // Entered only through the active attack's Preparing event, so m_ActiveAttack is
                // set here. The override key names the clip in the base controller that gets
                // replaced.
                case EnemyState.PrepareAttack:
                    m_NavMeshAgent.isStopped = true;

                    if (m_ActiveAttack.Data.PrepareAttackAnimationClip != null)
                    {
                        AnimationOverride.OverrideClip(m_AnimatorOverride, "Enemy@PrepareAttack", m_ActiveAttack.Data.PrepareAttackAnimationClip);
                    }
                    m_Animator.Play("PrepareAttack");
                    // The attack's own clip is preferred, and the enemy-wide default is used when
                    // it has none.
                    if (!silent) PlayAudioClip(m_ActiveAttack.Data.AudioClipPrepareAttack != null ? m_ActiveAttack.Data.AudioClipPrepareAttack : m_Data.AudioClipPrepareAttack);

                    // Refilled in both attack phases, so after returning to Engaging a full
                    // cooldown passes before the next StartAttack.
                    t_AttackCooldownTimer = m_Data.AttackCooldown;
                    break;
                case EnemyState.Attack:
                    m_NavMeshAgent.isStopped = true;

                    if (m_ActiveAttack.Data.AttackAnimationClip != null)
                    {
                        AnimationOverride.OverrideClip(m_AnimatorOverride, "Enemy@Attack", m_ActiveAttack.Data.AttackAnimationClip);
                    }
                    m_Animator.Play("Attack");
                    if (!silent) m_AudioSourceAttack.clip = m_ActiveAttack.Data.AudioClipAttack != null ? m_ActiveAttack.Data.AudioClipAttack : m_Data.AudioClipAttack;

                    t_AttackCooldownTimer = m_Data.AttackCooldown;
                    break;
                case EnemyState.Pain:
                    m_NavMeshAgent.isStopped = true;

                    PlayAnimation("Pain");
                    if (!silent) PlayAudioClip(m_Data.AudioClipPain);

                    StopAttack();
                    t_PainRecoverTimer = 1f;
                    break;
                case EnemyState.Stunned:
                    m_NavMeshAgent.isStopped = true;

                    PlayAnimation("Stunned");
                    // The pain clip loops for the whole stun until the next state replaces it.
                    if (!silent) PlayAudioClip(m_Data.AudioClipPain, true);

                    StopAttack();
                    t_StunRecoverTimer = 2f;
                    break;
                case EnemyState.Dead:
                    // The agent is stopped and then disabled, and the collider is turned off, so
                    // the corpse no longer moves; Idle restores both.
                    m_NavMeshAgent.isStopped = true;
                    m_NavMeshAgent.enabled = false;

                    m_Collider.enabled = false;

                    PlayAnimation("Death");
                    if (!silent) PlayAudioClip(m_Data.AudioClipDeath);

                    StopAttack();
                    m_TargetInfo.Reset();

                    float healthMissing = m_FightLogic.Health;
                    float despawnTime = 10f;

                    // With a pool component the object is handed back after 10 s; otherwise it is
                    // destroyed after the same delay.
                    QUARILOR.Pooling.PoolObject poolObject = GetComponent<QUARILOR.Pooling.PoolObject>();
                    if (poolObject != null)
                    {
                        poolObject.ReturnToPool(despawnTime);
                    }
                    else
                    {
                        Destroy(this.gameObject, despawnTime);
                    }
                    break;
            }
        }






        private void LookAtTarget()
        {
            if (m_TargetInfo.Transform == null)
            {
                return;
            }

            Quaternion lookRotation = Quaternion.LookRotation(new Vector3(m_TargetInfo.Transform.position.x, transform.position.y, m_TargetInfo.Transform.position.z) - transform.position, Vector3.up);
        }

        /// <summary>
        /// Outside Engaging, where the agent steers, the body snaps its yaw toward any valid
        /// target. Pitch and roll are dropped.
        /// </summary>
        private void Update()
        {
            if (m_EnemyState != EnemyState.Engaging && m_TargetInfo.IsValid)
            {
                Quaternion movementRotation = Quaternion.LookRotation(m_TargetInfo.Transform.position - transform.position, Vector3.up);
                transform.eulerAngles = new Vector3(0f, movementRotation.eulerAngles.y, 0f);
            }

            if (m_GroundAlign)
            {
                RaycastHit hit;
                // The ray starts 1 unit above the pivot and reaches 1.5 units down, so only
                // Default-layer ground up to 0.5 below the pivot is found.
                if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, 1.5f, 1 << LayerMask.NameToLayer("Default")))
                {
                    Quaternion targetRotation = Quaternion.FromToRotation(m_ModelRoot.up, hit.normal) * m_ModelRoot.rotation;
                    if (m_GroundAlignSpeed > 0f)
                    {
                        m_ModelRoot.rotation = Quaternion.Lerp(m_ModelRoot.rotation, targetRotation, m_GroundAlignSpeed * Time.deltaTime);
                    }
                    else
                    {
                        m_ModelRoot.rotation = targetRotation;
                    }
                }
            }

            // Facing and ground alignment above still run for a dead enemy; only target updates
            // and state logic stop.
            if (m_EnemyState == EnemyState.Dead)
            {
                return;
            }

            //UPDATE TARGET INFO
            UpdateTarget();
            bool hasValidTarget = m_TargetInfo.IsValid;

            switch (m_EnemyState)
            {
                // The target must stay valid and visible (any direction) the whole time. Losing it
                // drops to Idle, and the timer does not advance otherwise.
                case EnemyState.Evaluating:
                    if (m_TargetInfo.IsValid && m_TargetInfo.IsVisible)
                    {
                        if ((t_EvaluateTimer -= Time.deltaTime) < 0f)
                        {
                            SetState(EnemyState.Engaging);
                        }
                    }
                    else
                    {
                        SetState(EnemyState.Idle);
                    }
                    break;

                case EnemyState.Searching:
                    // IsInSight requires the field of view, which is stricter than the all-around
                    // IsVisible.
                    if (m_TargetInfo.IsInSight)
                    {
                        //Resume engaging on sight
                        if (m_EnemyStateLast == EnemyState.Engaging)
                        {
                            SetState(EnemyState.Engaging);
                        }
                        //Start evaluation on sight (+delayed aggro)
                        else
                        {
                            SetState(EnemyState.Evaluating);
                        }
                    }
                    else
                    {
                        if ((t_SearchDurationTimer -= Time.deltaTime) < 0f)
                        {
                            SetState(EnemyState.Idle);
                        }
                    }
                    break;
                // Chases and records the target each frame. While it is visible and attackable the
                // attack cooldown runs; otherwise the search timer runs.
                case EnemyState.Engaging:
                    if (m_TargetInfo.IsValid)
                    {
                        m_NavMeshAgent.SetDestination(m_TargetInfo.Transform.position);
                        m_TargetInfo.LastKnownPosition = m_TargetInfo.Transform.position;
                        if (m_TargetInfo.IsVisible && m_TargetInfo.IsAttackbale)
                        {
                            if ((t_AttackCooldownTimer -= Time.deltaTime) < 0f)
                            {
                                // When no attack is available, nothing changes and the timer stays
                                // below zero, so StartAttack is retried the next frame.
                                StartAttack();
                            }
                        }
                        else
                        {
                            if ((t_StartSearchTimer -= Time.deltaTime) < 0f)
                            {
                                SetState(EnemyState.Searching);
                            }
                        }
                    }
                    else
                    {
                        // A lost target (dead or gone) is re-evaluated, which drops to Idle if
                        // nothing is seen.
                        SetState(EnemyState.Evaluating);
                    }
                    break;
                // After recovery the enemy re-engages if the target is still valid, or otherwise
                // re-evaluates. PrepareAttack and Attack have no case and wait for attack events.
                case EnemyState.Pain:
                    if ((t_PainRecoverTimer -= Time.deltaTime) < 0f)
                    {
                        if (m_TargetInfo.IsValid)
                        {
                            SetState(EnemyState.Engaging);
                        }
                        else
                        {
                            SetState(EnemyState.Evaluating);
                        }
                    }
                    break;
                case EnemyState.Stunned:
                    if ((t_StunRecoverTimer -= Time.deltaTime) < 0f)
                    {
                        if (m_TargetInfo.IsValid)
                        {
                            SetState(EnemyState.Engaging);
                        }
                        else
                        {
                            SetState(EnemyState.Evaluating);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A new target is taken only when there is none. The player must be flagged in radius,
        /// have line of sight in any direction, and either be inside FieldOfView or be moving while
        /// not crouching. A still or crouching player behind the enemy goes unnoticed.
        /// </summary>
        private void UpdateTarget()
        {
            if (m_TargetInfo.IsValid == false)
            {
                if (m_IsPlayerInRadius)
                {
                    if (FightLogicHelper.CheckInSight(transform, FPSControllers.CharacterController.transform, 360f))
                    {
                        if (FightLogicHelper.CheckInSight(transform, FPSControllers.CharacterController.transform, m_Data.FieldOfView)
                           || (FPSControllers.CharacterController.MoveMomentum > 0f && FPSControllers.CharacterController.CharacterState != FPSCharacterState.Crouching))
                        {
                            m_TargetInfo.Set(FPSControllers.CharacterController.transform, PlayerController.FightLogic);
                            SetState(EnemyState.Evaluating);
                        }
                    }
                }
            }

            // After validation the derived fields are refreshed every frame, falling back to 0 and
            // false when invalid. IsVisible checks all around, IsInSight checks within the field
            // of view, and IsAttackbale uses the attack layer mask.
            m_TargetInfo.Validate();
            m_TargetInfo.Distance = m_TargetInfo.IsValid ? Vector3.Distance(transform.position, m_TargetInfo.Transform.position) : 0f;
            m_TargetInfo.IsVisible = m_TargetInfo.IsValid ? FightLogicHelper.CheckInSight(transform, m_TargetInfo.Transform, 360f) : false;
            m_TargetInfo.IsInSight = m_TargetInfo.IsValid ? FightLogicHelper.CheckInSight(transform, m_TargetInfo.Transform, m_Data.FieldOfView) : false;
            m_TargetInfo.IsAttackbale = m_TargetInfo.IsValid ? FightLogicHelper.CheckInSight(transform, m_TargetInfo.Transform, m_Data.FieldOfView, FightLogicHelper.LAYER_MASK_ENEMY_ATTACK) : false;
        }





        /// <summary>
        /// An exact tag match on any collider whose trigger contact reaches this object sets the
        /// flag. OnTriggerExit clears it the same way.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (string.Compare(other.tag, TagManager.PLAYER_TAG) == 0)
            {
                m_IsPlayerInRadius = true;
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (string.Compare(other.tag, TagManager.PLAYER_TAG) == 0)
            {
                m_IsPlayerInRadius = false;
            }
        }

        //atk
        public Transform AttackRoot
        {
            get
            {
                return m_AttackRoot;
            }
        }

        /// <summary>
        /// One attack is picked uniformly from those that are Ready with the target in range. The
        /// handler is attached before StartAttack because that call raises Preparing synchronously,
        /// and that event is what moves the enemy into PrepareAttack.
        /// </summary>
        private void StartAttack()
        {
            m_AvailableAttacks.Clear();
            for (int i = 0; i < m_AttackList.Count; i++)
            {
                if (m_AttackList[i].IsAvailable(m_TargetInfo))
                {
                    m_AvailableAttacks.Add(m_AttackList[i]);
                }
            }

            if (m_AvailableAttacks.Count > 0)
            {
                m_ActiveAttack = m_AvailableAttacks[Random.Range(0, m_AvailableAttacks.Count)];
                m_ActiveAttack.AttackStateEvent += M_ActiveAttack_AttackStateEvent;
                m_ActiveAttack.StartAttack(this, m_TargetInfo);
            }
        }
        /// <summary>
        /// The handler is detached before stopping, so the Cooldown event raised by StopAttack does
        /// not re-enter SetState.
        /// </summary>
        private void StopAttack()
        {
            if (m_ActiveAttack != null)
            {
                m_ActiveAttack.AttackStateEvent -= M_ActiveAttack_AttackStateEvent;
                m_ActiveAttack.StopAttack();
            }
        }

        private void M_ActiveAttack_AttackStateEvent(EnemyAttackState state)
        {
            switch (state)
            {
                case EnemyAttackState.Preparing:
                    SetState(EnemyState.PrepareAttack);
                    break;
                case EnemyAttackState.Attacking:
                    SetState(EnemyState.Attack);
                    break;
                // Covers Cooldown and any other phase. Detaching here keeps the later Ready event
                // from reaching this enemy.
                default:
                    if (m_TargetInfo.IsValid && m_TargetInfo.FightLogic.IsAlive)
                    {
                        SetState(EnemyState.Engaging);
                    }
                    else
                    {
                        SetState(EnemyState.Evaluating);
                    }
                    m_ActiveAttack.AttackStateEvent -= M_ActiveAttack_AttackStateEvent;
                    break;
            }
        }
    }
}
