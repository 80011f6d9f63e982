/*
 * Runs an area-damage explosion from an ExplosionData asset. Each activation resets the model and
 * light and clears the exploded flag. At the end of the frame it detonates itself if AutoExplode
 * is set. Explode rejects a second call or missing data, copies the clip and radius, and starts a
 * coroutine. That coroutine waits out the delay, shows the model, damages each hitbox in range
 * that has line of sight, plays the sound, and destroys the object when it is not pooled. Update
 * then fades the light.
 */
using QUARILOR.Pooling;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Generic explosion, just draws the prefab, play the sound and runs damage logic
    /// </summary>
    public class Explosion : MonoBehaviour
    {
        /// <summary>
        /// Set to base.transform in Awake and hides Component.transform, so code using this field
        /// before Awake reads null.
        /// </summary>
        [HideInInspector] public new Transform transform;
        [SerializeField, Required] private ExplosionData m_Data;
        public bool AutoExplode { get => m_AutoExplode; set => m_AutoExplode = value; }
        [SerializeField] private Transform m_ModelRoot;
        [SerializeField] private AudioSource m_AudioSource;
        [SerializeField] private Light m_Light;
        /// <summary>
        /// Captured in Awake because OnEnable zeroes the intensity; ExplodeAsync restores it at
        /// detonation.
        /// </summary>
        private float m_LightIntensityDefault;
        [SerializeField] private bool m_AutoExplode = false;
        /// <summary>
        /// Cleared on every OnEnable, so a pooled instance can explode once per activation.
        /// </summary>
        private bool m_HasExploded = false;

        private void Awake() {
            transform = base.transform;
            m_LightIntensityDefault = m_Light.intensity;
        }

        private void InitData(ExplosionData data)
        {
            m_AudioSource.clip = data.AudioClipExplode;
            m_Light.range = data.Radius;
        }

        private void OnEnable()
        {
            m_HasExploded = false;
            m_ModelRoot.gameObject.SetActive(false);
            m_Light.enabled = false;
            m_Light.intensity = 0f;

            StartCoroutine(OnEnableDelayed());
        }

        IEnumerator OnEnableDelayed()
        {
            // Waiting until the end of the frame gives the code that enabled or spawned this
            // object the rest of the frame to set AutoExplode before it is read.
            yield return new WaitForEndOfFrame();

            if (m_AutoExplode)
            {
                Explode();
            }
        }

        public void Explode()
        {
            Explode(m_Data);
        }

        public void Explode(ExplosionData data)
        {
            if (m_HasExploded)
            {
                Debug.LogWarning($"Explosion [{gameObject.name}] already exploded");
                return;
            }

            if (data == null)
            {
                Debug.LogError($"Explosion [{gameObject.name}] has no data");
                return;
            }

            print("explosion says... " + data.DamageData.BaseDamage);
            // The clip and light range come from the data actually passed, which may differ from
            // m_Data.
            InitData(data);
            m_HasExploded = true;

            StartCoroutine(ExplodeAsync(data));
        }

        IEnumerator ExplodeAsync(ExplosionData data)
        {
            yield return new WaitForSeconds(data.ExplosionDelay);

            m_ModelRoot.gameObject.SetActive(true);
            // Model scale is half the radius on each axis, e.g. radius 4 gives scale 2.
            transform.localScale = Vector3.one * (data.Radius * 0.5f);
            m_Light.enabled = true;
            m_Light.intensity = m_LightIntensityDefault;

            // Triggers are included, so trigger-only hitboxes on the explosion layers are found.
            Collider[] cols = Physics.OverlapSphere(transform.position, data.Radius, FightLogicHelper.LAYER_MASK_EXPLOSION, QueryTriggerInteraction.Collide);
            List<Collider> collidersToDamage = new List<Collider>(cols);

            foreach (var c in collidersToDamage)
            {
                Hitbox hitbox = c.gameObject.GetComponent<Hitbox>();
                if (hitbox != null)
                {
                    Vector3 thisPos = transform.position;
                    Vector3 dest = hitbox.transform.position;
                    // Clamped to the radius because a collider can overlap the sphere while its
                    // transform lies farther out.
                    float dist = Mathf.Clamp(Vector3.Distance(thisPos, dest), 0f, data.Radius);

                    RaycastHit hit;
                    // Only solid colliders on the default mask block. If the ray hits nothing, the
                    // hitbox still takes damage.
                    if (Physics.Raycast(thisPos, dest - thisPos, out hit, dist, FightLogicHelper.LAYER_MASK_DEFAULT, QueryTriggerInteraction.Ignore))
                    {
                        if (hit.transform.gameObject != c.gameObject)
                        {
                            continue; // There is something in the way, don't apply damage
                        }
                    }

                    // Example: radius 4 and distance 1 give a ratio of 0.25. With base damage 100
                    // and a curve value of 0.796 at 0.25, damage floors to 79.
                    float distanceRatio = Mathf.Clamp(dist / data.Radius, 0f, 1f);
                    var damage = Mathf.FloorToInt(data.DamageData.BaseDamage * data.DamageFalloffCurve.Evaluate(distanceRatio));

                    // Passes no attacker; only the computed damage value comes from the data.
                    FightLogicHelper.Attack(null, hitbox, new DamageData(damage, 1f, 1f, 0f, 0f));
                }
            }

            if (m_AudioSource != null && m_AudioSource.clip != null)
            {
                m_AudioSource.Play();
            }

            // Pooled instances stay alive for the pool to reclaim, and their reuse goes back
            // through OnEnable.
            if (GetComponent<PoolObject>() == null)
            {
                Destroy(gameObject, 1f);
            }
        }

        private void Update() {
            if(m_HasExploded && m_Light.enabled) {
                // Each frame keeps a share of 1 minus 5*deltaTime of the intensity, about 92% at
                // 60 fps. It nears zero, but the light stays enabled.
                m_Light.intensity = Mathf.Lerp(m_Light.intensity, 0f, 5f*Time.deltaTime);
            }
        }
    }
}
