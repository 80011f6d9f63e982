using FPS;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DamageTests : EngineTest
    {
        static FightLogicData FightData(int health, int armor, float absorption)
        {
            var data = new FightLogicData();
            Set(data, "m_HealthMax", health);
            Set(data, "m_HealthStart", health);
            Set(data, "m_ArmorMax", armor);
            Set(data, "m_ArmorStart", armor);
            Set(data, "m_DamageAbsorbtionRatio", absorption);
            return data;
        }

        static DamageData Damage(float amount)
        {
            var data = new DamageData();
            Set(data, "m_BaseDamage", amount);
            return data;
        }

        [Fact]
        public void AttackOnHitboxTakesHealthAndArmorAsDamageInfoSplitsThem()
        {
            var body = new GameObject("Body");
            body.SetActive(false);
            var fightLogic = Add<FightLogic>(body, ("m_Data", FightData(100, 50, 0.5f)));
            var hitboxObject = new GameObject("Hitbox");
            hitboxObject.transform.SetParent(body.transform);
            hitboxObject.AddComponent<BoxCollider>();
            var hitbox = Add<Hitbox>(hitboxObject, ("m_FightLogic", fightLogic));
            body.SetActive(true);
            EngineHost.Step();

            DamageInfo info = FightLogicHelper.Attack(hitbox, Damage(30));

            Assert.Equal(15, info.AbsorbedDamage);
            Assert.Equal(15, info.ActualDamage);
            Assert.Equal(85, fightLogic.Health);
            Assert.Equal(35, fightLogic.Armor);
            AssertNoExceptions();
        }
    }
}
