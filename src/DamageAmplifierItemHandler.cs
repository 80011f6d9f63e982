/*
 * While active, the item sets WeaponController's shared damage multiplier to its own value;
 * deactivation resets it to 1.
 */
using FPS;
using UnityEngine;

public class DamageAmplifierItemHandler : ItemHandler
{
    [SerializeField]
    private DamageAmplifierItemData m_Data = null;
   
    protected override void OnActivate()
    {
        base.OnActivate();

        // The WeaponController's multiplier, shared by all weapons while active.
        WeaponController.Instance.DamageMultiplier = m_Data.DamageMultiplier;
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();

        WeaponController.Instance.DamageMultiplier = 1;
    }
}
