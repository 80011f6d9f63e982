/*
 * Item effect that, on each active tick, moves the player's health toward the overcharge cap: at
 * full regen speed below normal maximum health and at half speed above it.
 */
using FPS;
using static FPS.FPSControllers;
using UnityEngine;

public class HealthRegenItemHandler : ItemHandler
{
    [SerializeField]
    private HealthRegenItemData m_Data = null;

    private FightLogic m_PlayerFL = null;
    protected override void OnActivate()
    {
        base.OnActivate();

        m_PlayerFL = PlayerController.FightLogic;
    }

    protected override void OnActive()
    {
        base.OnActive();

        // With RegenSpeed 10, health climbs 10 per second up to HealthMax, then 5 per second until
        // HealthMaxOvercharge.
        PlayerController.FightLogic.Health = Mathf.MoveTowards(m_PlayerFL.Health,
                                                               m_PlayerFL.Data.HealthMaxOvercharge,
                                                               (m_PlayerFL.Health < m_PlayerFL.Data.HealthMax ? m_Data.RegenSpeed : m_Data.RegenSpeed * 0.5f) * Time.deltaTime);
    }  
}
