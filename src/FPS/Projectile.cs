/*
 * Moves a launched projectile each frame along its direction and, when set up for it, steers it
 * toward a homing target. It ends on a trigger hit or when its lifetime runs out, and both paths
 * go through Disable. On a hit it damages any Hitbox it touched, shows impact effects and plays
 * the impact sound. Disable may spawn an explosion, then returns the object to its pool or
 * destroys it. OnEnable resets a reused instance to inactive, so Launch must be called before it
 * moves.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

using QUARILOR.Pooling;

namespace FPS
{
    public class Projectile : MonoBehaviour
    {
        private PoolObject m_PoolObject;
        /// <summary>
        /// Hides the inherited property with a field filled once in Awake.
        /// </summary>
        private new Transform transform;

        [SerializeField] private Transform m_ModelRoot;
        [SerializeField] private AudioSource m_AudioSource;

        [SerializeField] private List<ParticleSystem> m_ParticleSystems = new List<ParticleSystem>();

        [SerializeField] private Light m_Light;

        [SerializeField] private Collider m_Collider;

        [SerializeField] private FightLogic m_FightLogic;

        [SerializeField] private Hitbox m_Hitbox;

        public string m_IgnoreLayer;

        private ProjectileData m_Data;
        private DamageData m_DamageData;

        private ExplosionData m_ExplosionData;

        /// <summary>
        /// Set by Launch. It stops a second Launch and gates movement in Update.
        /// </summary>
        [SerializeField, ReadOnly] private bool m_IsActive = false;

        /// <summary>
        /// Passed as the attacker when a Hitbox is hit.
        /// </summary>
        public FightLogic m_OwnerFL;
        public GameObject m_Owner;

        /// <summary>
        /// While null, Update does no steering even when the data asks for homing.
        /// </summary>
        public Transform m_HomingTarget = null;

        private Vector3 m_TargetDirection = Vector3.zero;

        private void Awake()
        {
            this.transform = base.transform;
        }

        private void Start()
        {

        }

        private void OnEnable()
        {
            // Pooled instances come back through OnEnable, so visuals, collider and emission start
            // off until Launch turns them on.
            SetActive(false);

            m_PoolObject = GetComponent<PoolObject>();

            m_Hitbox.gameObject.SetActive(false);

            m_FightLogic.DeathEvent += M_FightLogic_DeathEvent;
        }

        private void OnDisable()
        {
            m_FightLogic.DeathEvent -= M_FightLogic_DeathEvent;
        }

        private void M_FightLogic_DeathEvent()
        {
        }

        public void Launch(Vector3 position, Vector3 direction, ProjectileData data, DamageData damageData, ExplosionData explosionData)
        {
            if (m_IsActive)
            {
                GameLog.DebugLog("projectile already launched", "#fff");
                return;
            }

            m_Data = data;
            // Builds its own DamageData from the argument instead of keeping the caller's
            // reference.
            m_DamageData = new DamageData(damageData);

            m_ExplosionData = explosionData;

            transform.position = position;
            transform.rotation = Quaternion.LookRotation(direction);

            m_TargetDirection = direction;

            m_AudioSource.clip = data.AudioClipTravel;
            m_AudioSource.loop = true;
            m_AudioSource.PlayDelayed(0.1f);

            SetActive(true);

            // Lifetime timer; a hit reaches Disable first, and Disable cancels this pending call.
            Invoke("Disable", m_Data.Lifetime);
        }


        private void SetActive(bool active)
        {
            m_IsActive = active;

            m_ModelRoot.gameObject.SetActive(active);
            m_Collider.enabled = active;
            m_Light.enabled = active;

            foreach (var particleSystem in m_ParticleSystems)
            {
                var emission = particleSystem.emission;

                emission.enabled = active;
            }
        }

        
        private void Disable()
        {
            // Without this, a projectile that hit something and went back to the pool could still
            // get the old lifetime call later.
            CancelInvoke("Disable");

            m_FightLogic.SetEnabled(false);
            
            // Explodes only when explosion data and its prefab are both set. AutoExplode is turned
            // off so the explosion uses this projectile's explosion data.
            if (m_ExplosionData != null && m_ExplosionData.ExplosionPrefab != null)
            {
                var explosion = Instantiate(m_ExplosionData.ExplosionPrefab, transform.position, transform.rotation);
                explosion.AutoExplode = false;

                explosion.Explode(m_ExplosionData);

                print("projectile says... " + m_ExplosionData.DamageData.BaseDamage);
            }

            // Without a PoolObject the projectile is destroyed instead of reused.
            if (m_PoolObject != null)
            {
                m_PoolObject.ReturnToPool(0f);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        protected virtual void Update()
        {
            m_Hitbox.gameObject.SetActive(false);

            if (m_IsActive)
            {
                transform.rotation = Quaternion.LookRotation(m_TargetDirection);

                // Normalizing keeps travel at Speed units per second, even though homing changes
                // the direction vector's length.
                transform.Translate(m_TargetDirection.normalized * m_Data.Speed * Time.deltaTime, Space.World);

                if (m_Data.Homing && m_HomingTarget != null)
                {
                    GameLog.DebugLog(m_Data.HomingType, "#fff");

                    switch (m_Data.HomingType)
                    {
                        default:
                            break;

                        case ProjectileHomingType.Linear:
                            // Turns the direction vector by a fixed distance per frame, e.g.
                            // strength 2, speed 10 and delta 0.02 give at most 0.4 units toward
                            // the offset to the target.
                            m_TargetDirection = Vector3.MoveTowards(m_TargetDirection, m_HomingTarget.position - transform.position, m_Data.HomingStrength * m_Data.Speed * Time.deltaTime);
                            break;

                        case ProjectileHomingType.ExpToDistance:
                            // Closes a fraction of the gap each frame, e.g. 2 × 10 × 0.1 × 0.02 =
                            // 0.04, so 4% of the difference. Wide misses therefore turn faster
                            // than near ones.
                            m_TargetDirection = Vector3.Lerp(m_TargetDirection, m_HomingTarget.position - transform.position, m_Data.HomingStrength * m_Data.Speed * 0.1f * Time.deltaTime);

                            break;
                    }
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            int layer = other.gameObject.layer;

            // Colliders on the projectile's own layer never count as hits.
            if (layer == this.gameObject.layer)
                return;

            if (layer == LayerMask.NameToLayer("Ignore Hitscan"))
                return;

            if (layer != this.gameObject.layer)
            {
                var hitbox = other.GetComponent<Hitbox>();

                if (hitbox != null)
                {
                    FightLogicHelper.Attack(m_OwnerFL, hitbox, m_DamageData);
                }

                // Hit enemy-likes and surfaces
                RaycastHit hit;

                // Looks 1 unit ahead, skipping the Ignore Hitscan and Projectile layers, for a
                // point and normal to place effects. If nothing is found, no effects show, though
                // damage was already applied.
                if (Physics.Raycast(transform.position, transform.forward, out hit, 1, ~((1 << LayerMask.NameToLayer("Ignore Hitscan")) | (1 << LayerMask.NameToLayer("Projectile")))))
                {
                    VFXController.ShowImpactFX(SurfaceType.Default, hit.point, Quaternion.LookRotation(hit.normal));
                    VFXController.ShowBullethole(SurfaceType.Default, hit.point, Quaternion.LookRotation(-hit.normal), other.transform);
                }
            }
            
            m_AudioSource.clip = m_Data.AudioClipImpact;
            m_AudioSource.loop = false;
            // A one-shot object plays the impact, since Disable below deactivates this source.
            AudioTools.PlayAudioClip(m_AudioSource.clip, transform.position);

            // Turns off visuals and collider before Disable, so no further trigger contacts
            // register.
            SetActive(false);
            Disable();
        }

    }
}
