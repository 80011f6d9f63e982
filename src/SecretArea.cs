/*
 * Marks a secret as found the first time its trigger reports an action event with IsTriggered set.
 * It then flags itself unlocked, stops listening and raises the game's secret-unlocked event with
 * itself as the source. Once unlocked, re-enabling no longer subscribes.
 */
using QUARILOR.TriggerSystem;
using FPS.Events;
using UnityEngine;
using Sirenix.OdinInspector;

public class SecretArea : MonoBehaviour
{
    [SerializeField]
    private Trigger m_Trigger = null;

    [ReadOnly]
    [SerializeField]
    private bool m_IsUnlocked = false;
    public bool IsUnlocked
    {
        get
        {
            return m_IsUnlocked;
        }
    }

    private void Awake()
    {
     
    }

    private void OnEnable()
    {
        if (!m_IsUnlocked)
        {
            m_Trigger.TriggerActionEvent += M_Trigger_TriggerActionEvent;
        }
    }

    private void OnDisable()
    {
        m_Trigger.TriggerActionEvent -= M_Trigger_TriggerActionEvent;
    }

    private void M_Trigger_TriggerActionEvent(QUARILOR.TriggerSystem.TriggerActionEventInfo eventInfo)
    {
        // The unlocked check stops a second report from raising the event again.
        if (!m_IsUnlocked)
        {
            if (eventInfo.IsTriggered)
            {
                m_IsUnlocked = true;

                m_Trigger.TriggerActionEvent -= M_Trigger_TriggerActionEvent;

                EventManager.GameEvents.SecretUnlocked(this);
            }
        }
    }
}
