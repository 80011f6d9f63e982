/*
 * Item effect that, on each active tick, moves the player's armor toward the overcharge cap: at
 * full regen speed below the normal maximum and at half speed between the maximum and the
 * overcharge.
 */
using FPS;
using static FPS.FPSControllers;
using UnityEngine;

public class ArmorRegenItemHandler : ItemHandler
{
    [SerializeField]
    private ArmorRegenItemData m_Data = null;

    private FightLogic m_PlayerFL = null;
    protected override void OnActivate()
    {
        base.OnActivate();

        m_PlayerFL = PlayerController.FightLogic;
    }

    protected override void OnActive()
    {
        base.OnActive();

        // With RegenSpeed 10, armor climbs 10 per second up to ArmorMax, then 5 per second until
        // ArmorMaxOvercharge.
        PlayerController.FightLogic.Armor = Mathf.MoveTowards(m_PlayerFL.Armor,
                                                              m_PlayerFL.Data.ArmorMaxOvercharge,
                                                               (m_PlayerFL.Armor < m_PlayerFL.Data.ArmorMax ? m_Data.RegenSpeed : m_Data.RegenSpeed * 0.5f) * Time.deltaTime);
    }  
}
