using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Kind of pickup (Health, Armor, Weapon, Ammo, Item). Carries no data; the asset name is what
    /// MapController reads ("Item" counts toward the map's items).
    /// </summary>
    [CreateAssetMenu(fileName = "PickupType", menuName = "FPS/Pickups/Pickup Type", order = 0)]
    public class PickupType : ScriptableObject
    {
    }
}
