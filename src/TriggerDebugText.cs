/*
 * Each frame appends two colour-coded debug lines for a trigger: IsTriggered, green when true, and
 * IsLocked, yellow when true; both show white when false.
 */
using QUARILOR.TriggerSystem;
using UnityEngine;

public class TriggerDebugText : DebugText
{
    public Trigger m_Trigger;

    private void Awdake()
    {

    }
    protected override void Update()
    {
        base.Update();

        string str = "TriggerDebug";
        str = "m_IsTriggered: " + m_Trigger.IsTriggered.ToString();
        str = m_Trigger.IsTriggered ? Colorize(str, "#0f0") : Colorize(str, "#fff");
        Add(str);


        str = "m_IsLocked: " + m_Trigger.IsLocked.ToString();
        str = m_Trigger.IsLocked ? Colorize(str, "#ff0") : Colorize(str, "#fff");
        Add(str);
    }
}
