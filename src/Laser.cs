/*
 * Damaging beam drawn as a two-point LineRenderer. Activate turns it on toward an optional target
 * for a duration. On each active frame, Update aims it, raycasts, ends the line at the first hit
 * and damages any Hitbox there scaled by frame time, so BaseDamage acts as damage per second. A
 * duration of -1 keeps the beam on until Deactivate; Init swaps in new damage data and its
 * per-second base.
 */
using FPS.Audio;
using UnityEngine;
using FPS;
using QUARILOR.TriggerSystem;
using FPS.Triggers;
using FPS.Events;

public class Laser : MonoBehaviour
{
    [SerializeField]
    private LineRenderer m_LineRenderer = null;
    [SerializeField]
    private Transform m_Target = null;
    [SerializeField]
    private Vector3 m_Direction = Vector3.forward;

    [SerializeField]
    private DamageData m_DamageData = new DamageData();

    [SerializeField]
    private bool m_Autostart = false;

    [SerializeField]
    private AudioClipCollection m_ACC = null;

    private bool m_IsActive = false;
    private float t_Duration;

    [SerializeField] private TriggerHandler m_TriggerHandler = null;

    [SerializeField]
    private bool m_TrackTarget = false;

    /// <summary>
    /// Where the target stood at activation; the beam holds on it unless it tracks the target.
    /// </summary>
    private Vector3 m_InitialTargetPosition;

    /// <summary>
    /// The configured per-second damage, kept apart because Update overwrites
    /// m_DamageData.BaseDamage with a per-frame share on each hit.
    /// </summary>
    private float m_BaseDamage = 0;

    private void Awake()
    {
        m_LineRenderer.enabled = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        m_BaseDamage = m_DamageData.BaseDamage;

        if (m_Autostart)
        {
            // A duration of -1 keeps the beam on indefinitely; false skips the activate sound.
            Activate(-1, false);
        }
    }

    private void OnEnable()
    {
        if (m_TriggerHandler != null)
        {

        }
    }
    private void OnDisable()
    {
        if (m_TriggerHandler != null)
        {
            
        }
    }

    private void M_TriggerHandler_TriggerHandlerEvent(TriggerHandlerEventParams eventParams)
    {
    }

    public void Init(DamageData damageData)
    {
        m_DamageData = damageData;
        m_BaseDamage = damageData.BaseDamage;
    }

    public void Activate(float duration = -1, bool playAudio = true)
    {
        Activate(transform, null, duration, playAudio);
    }

    public void Activate(Transform origin, Transform target, float duration, bool playAudio = true)
    {
        m_IsActive = true;
        m_Target = target;
        // When target is null this position is never read, since Update then fires along
        // transform.forward.
        m_InitialTargetPosition = target != null ? target.position : Vector3.zero;
        t_Duration = duration;

        m_LineRenderer.enabled = true;
        m_LineRenderer.positionCount = 2;
        // Update resets both points from this object's transform every frame, so a different
        // origin only shows until the next Update.
        m_LineRenderer.SetPosition(0, origin.position);

        if (playAudio)
        {
            m_ACC.Play("activate");
        }
    }

    public void Deactivate()
    {
        m_IsActive = false;
        m_Target = null;
        t_Duration = 0;

        m_LineRenderer.enabled = false;

        m_ACC.Play("deactivate");
    }

    
    // Update is called once per frame
    void Update()
    {
        if (m_IsActive)
        {
            // Toward the target (where it stands now when tracked), else along forward, 100 units.
            Vector3 direction = m_Target == null ? transform.forward : ((m_TrackTarget ? m_Target.position : m_InitialTargetPosition) - transform.position).normalized;
            // The drawn line is 100 units long when nothing is hit.
            Vector3 target = transform.position + direction * 100;

            m_LineRenderer.SetPosition(0, transform.position);
            m_LineRenderer.SetPosition(1, target);

            RaycastHit  hitInfo;

            // The ray has no length limit, so a hit beyond 100 units moves the line's end out to
            // that point.
            if (Physics.Raycast(transform.position, target - transform.position, out hitInfo))
            {
                m_LineRenderer.SetPosition(1, hitInfo.point);

                Debug.Log("laser hit? " + hitInfo.transform.gameObject.name);

                Hitbox hitbox = hitInfo.transform.GetComponent<Hitbox>();

                if (hitbox != null)
                {
                    // For example, BaseDamage 30 at 60 fps deals 0.5 per frame, or 30 per second
                    // of contact.
                    m_DamageData.BaseDamage = m_BaseDamage * Time.deltaTime;
                    FightLogicHelper.Attack(null, hitbox, m_DamageData);
                }
            }

            // -1 means endless. Otherwise the timer counts down and the beam deactivates on the
            // first frame it is at or below 0, so a duration of 0 ends on the first active frame.
            if (t_Duration != -1)
            {
                if (t_Duration > 0)
                {
                    t_Duration -= Time.deltaTime;
                }
                else
                {
                    Deactivate();
                }
            }
        }
    }
}
