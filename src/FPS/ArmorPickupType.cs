using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Size of an armor pickup (e.g. Small, Large). Its name picks the log text "PUP_Armor_" + name.
    /// </summary>
    [CreateAssetMenu(fileName = "ArmorPickupType", menuName = "FPS/Pickups/Armor Pickup Type", order = 0)]
    public class ArmorPickupType : ScriptableObject
    {
    }
}
