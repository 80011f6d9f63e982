/*
 * An empty asset type whose instances serve as identity keys for weapons and slots.
 */
using UnityEngine;

namespace FPS
{
    [CreateAssetMenu(fileName = "WeaponType", menuName = "FPS/Weapon Controller/Weapon Type", order = 0)]
    public class WeaponType : ScriptableObject
    {
    }
}
