using Example;
using FPS;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// Builds fighters as a scene holds them: a FightLogic with a box hitbox child on the Hitbox
    /// layer, under a parent that the test activates once every field is set.
    /// </summary>
    static class Fighters
    {
        public static FightLogicData FightData(int health, int armor, float absorption, int healthOvercharge = 0, int armorOvercharge = 0)
        {
            var data = new FightLogicData();
            Level.Set(data, "m_HealthMax", health);
            Level.Set(data, "m_HealthStart", health);
            Level.Set(data, "m_HealthMaxOvercharge", healthOvercharge);
            Level.Set(data, "m_ArmorMax", armor);
            Level.Set(data, "m_ArmorStart", armor);
            Level.Set(data, "m_ArmorMaxOvercharge", armorOvercharge);
            Level.Set(data, "m_DamageAbsorbtionRatio", absorption);
            return data;
        }

        public static DamageData Damage(float amount)
        {
            var data = new DamageData();
            Level.Set(data, "m_BaseDamage", amount);
            return data;
        }

        /// <summary>An inactive root to build under.</summary>
        public static GameObject Root()
        {
            var root = new GameObject("Root");
            root.SetActive(false);
            return root;
        }

        /// <summary>
        /// A FightLogic at the position with one hitbox child: a 1 x 2 x 1 box centred on the body.
        /// The FightLogic finds the hitbox among its children.
        /// </summary>
        public static FightLogic Body(GameObject parent, string name, Vector3 position, FightLogicData data, params (string field, object value)[] hitboxFields)
        {
            var body = Level.Make(name, parent.transform, position);
            var fightLogic = Level.Add<FightLogic>(body, ("m_Data", data));
            var hitboxObject = Level.Child(body, name + " Hitbox", layer: Level.Layer("Hitbox"));
            Level.Add<BoxCollider>(hitboxObject, ("size", new Vector3(1f, 2f, 1f)));
            Level.Add<Hitbox>(hitboxObject, hitboxFields);
            return fightLogic;
        }

        public static Hitbox HitboxOf(FightLogic fightLogic) => fightLogic.GetComponentInChildren<Hitbox>(true);
    }
}
