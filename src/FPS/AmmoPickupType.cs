using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Size of an ammo pickup (e.g. Small, Large). Its name picks the log text "PUP_Ammo_" + name.
    /// </summary>
    [CreateAssetMenu(fileName = "AmmoPickupType", menuName = "FPS/Pickups/Ammo Pickup Type", order = 0)]
    public class AmmoPickupType : ScriptableObject
    {
    }
}
