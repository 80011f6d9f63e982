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
            => Level.Data(new FightLogicData(), ("m_HealthMax", health), ("m_HealthStart", health), ("m_HealthMaxOvercharge", healthOvercharge),
                ("m_ArmorMax", armor), ("m_ArmorStart", armor), ("m_ArmorMaxOvercharge", armorOvercharge), ("m_DamageAbsorbtionRatio", absorption));

        public static DamageData Damage(float amount) => new DamageData(amount);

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
