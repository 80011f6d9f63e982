using System.Collections.Generic;
using UnityEngine;

namespace FPS
{
    public class SurfaceHelper : MonoBehaviour
    {
        /// <summary>
        /// Removes every DamageDealer on the toucher that targets it. The loop runs over a copied
        /// list so it does not walk the live component array while destroying.
        /// </summary>
        public static void SurfaceUntouched(FightLogic toucher)
        {
            if (toucher == null)
                return;
            foreach (DamageDealer item in new List<DamageDealer>(toucher.GetComponents<DamageDealer>()))
            {
                if (item.m_Target == toucher)
                    Destroy(item);
            }
        }

        /// <summary>
        /// A surface with no base damage does nothing. With a per-second rate it adds a lasting
        /// DamageDealer, which SurfaceUntouched removes. Otherwise it deals one hit with no
        /// attacker. A toucher without a FightLogic takes neither.
        /// </summary>
        public static void CheckEffects(SurfaceInfo surfaceInfo, GameObject victim, FightLogic fightLogic)
        {
            SurfaceTypeData surfaceTypeData = surfaceInfo.SurfaceTypeData;
            if (surfaceTypeData.DamageData.BaseDamage > 0)
            {
                if (surfaceTypeData.DamagePerSec > 0 && fightLogic != null)
                {
                    // Each call adds another dealer, so touching the surface twice stacks the
                    // damage until it is untouched.
                    DamageDealer damageDealer = fightLogic.gameObject.AddComponent<DamageDealer>();
                    damageDealer.Init(surfaceTypeData.DamageData, surfaceTypeData.DamagePerSec);
                    damageDealer.m_Target = fightLogic;
                }
                else
                {
                    if (fightLogic != null)
                        FightLogicHelper.Attack(null, fightLogic, surfaceTypeData.DamageData);
                }
                print("ouch!");
            }
        }
    }
}
