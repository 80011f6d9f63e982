/*
 * Empty asset whose instances serve only as identities for ammo pools.
 */
using UnityEngine;
using QUARILOR.Pooling;

namespace FPS
{
    [CreateAssetMenu(fileName = "AmmoType", menuName = "FPS/Weapon Controller/Ammo Type", order = 0)]
    public class AmmoType : ScriptableObject
    {
        
    }
}
