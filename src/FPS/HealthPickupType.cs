using UnityEngine;

namespace FPS
{
    /// <summary>
    /// Size of a health pickup (e.g. Small, Large). Its name picks the log text "PUP_Health_" + name.
    /// </summary>
    [CreateAssetMenu(fileName = "HealthPickupType", menuName = "FPS/Pickups/Health Pickup Type", order = 0)]
    public class HealthPickupType : ScriptableObject
    {
    }
}
