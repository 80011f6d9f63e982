/*
 * Ends the map when its trigger raises an action event. It listens while enabled, drops its own
 * subscription on the first event and raises the game's end-map event; no IsTriggered check is
 * made.
 */
using QUARILOR.TriggerSystem;
using FPS.Events;
using UnityEngine;
using Sirenix.OdinInspector;

public class MapEnd : MonoBehaviour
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

    private void M_Trigger_TriggerActionEvent(TriggerActionEventInfo eventInfo)
    {
        // Unsubscribing first stops a repeated event from ending the map twice.
        m_Trigger.TriggerActionEvent -= M_Trigger_TriggerActionEvent;

        EventManager.GameEvents._EndMapEvent();
    }
}
