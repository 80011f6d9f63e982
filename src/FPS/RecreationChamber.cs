/*
 * Heals the player's FightLogic while the player stands inside a trigger, and locks that trigger
 * once every enabled kind of restoration is already full. Update first sets the lock, then applies
 * health and armor each frame, but only when the trigger both fires and holds the agent.
 */
using UnityEngine;
using QUARILOR.TriggerSystem;

namespace FPS
{
    public class RecreationChamber : MonoBehaviour
    {
        public Trigger m_Trigger = default;
        public TriggerHandler m_TriggerHandler = default;

        public bool m_RestoreHealth = true;
        private float m_RestoreHealthTime = 1f;
        public float m_HealthValue = default;
        public bool m_OverchargeHealth = default;

        public bool m_RestoreArmor = default;
        public float m_ArmorValue = default;
        public bool m_OverchargeArmor = default;


        private FightLogic m_PlayerFL = default;
        private float t_RestoreHealthTimer = 0;

        private void Awake()
        {
            // FPSPlayerController.Instance must already be set before this Awake, because the
            // reference is cached only once.
            m_PlayerFL = FPSPlayerController.Instance.FightLogic;
        }
        private void M_TriggerHandler_TriggerEvent()
        {
        }

        private void Start()
        {
        }
        private void Update()
        {
            // With both restore flags off the condition is true, so the trigger stays locked for
            // as long as anyone is inside.
            if (m_Trigger.IsAgentInside)
            {
                //Turn off healing if max health/armor
                if ((!m_RestoreHealth || m_PlayerFL.CheckHealthFull(m_OverchargeHealth)) &&
                    (!m_RestoreArmor || m_PlayerFL.CheckArmorFull(m_OverchargeArmor)))
                {
                    m_Trigger.SetLocked(true);
                }
                else
                {
                    m_Trigger.SetLocked(false);
                }
            }

            if (m_Trigger.IsTriggered && m_Trigger.IsAgentInside)
            {
                if (m_RestoreHealth)
                {
                    // The values are per-second rates: 20 with a 0.02 s frame adds 0.4 this frame.
                    m_PlayerFL.RestoreHealth(m_HealthValue * Time.deltaTime, m_OverchargeHealth);
                }
                if (m_RestoreArmor)
                {
                    m_PlayerFL.RestoreArmor(m_ArmorValue * Time.deltaTime, m_OverchargeArmor);
                }

                if (t_RestoreHealthTimer > 0)
                {
                    t_RestoreHealthTimer -= Time.deltaTime;
                }
                else
                {
                    t_RestoreHealthTimer = m_RestoreHealthTime;
                }
            }
        }
    }
}
