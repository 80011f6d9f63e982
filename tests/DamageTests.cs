/*
 * These tests cover how FightLogic and its Hitbox take damage through the FightLogicHelper.Attack
 * overloads. They check how DamageInfo splits damage between armor and health by absorption ratios
 * and overrides, and the death, restore and overcharge rules. They also cover the line of sight
 * and cover queries. Bodies come from shared helpers with given health, armor and absorption
 * ratio, sometimes with fields changed before the root is activated. Several tests step the engine
 * once before asserting hitbox values.
 */
using System;
using Example;
using FPS;
using UnityEngine;
using Xunit;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>C1: FightLogic, Hitbox, DamageInfo, FightLogicHelper.Attack, CheckInSight, CheckCover.</summary>
    public class DamageTests : EngineTest
    {
        [Fact]
        public void DamageTakenEventOnEveryHitAndDeathEventOnce()
        {
            // The body has 30 health and takes three hits of 20.
            var root = Root();
            var fightLogic = Body(root, "Body", Vector3.zero, FightData(30, 0, 0f));
            root.SetActive(true);
            int hits = 0, deaths = 0;
            fightLogic.DamageTakenEvent += info => hits++;
            fightLogic.DeathEvent += () => deaths++;

            for (int i = 0; i < 3; i++) FightLogicHelper.Attack(fightLogic, Damage(20));

            // Each hit raises the damage event, but death fires only once. Health keeps falling
            // past zero to 30 - 60 = -30.
            Assert.Equal(3, hits);
            Assert.Equal(1, deaths);
            Assert.False(fightLogic.IsAlive);
            Assert.Equal(-30, fightLogic.Health);
            AssertNoExceptions();
        }

        [Fact]
        public void RestoreBringsBackStartValuesAndRevivesDisabledHitboxes()
        {
            var root = Root();
            var data = FightData(100, 50, 0f);
            // The starting health is set to 0 and the starting armor to 20, below its maximum of
            // 50. The hitbox is given half the health and set to be disabled when it dies.
            Set(data, "m_HealthStart", 0);
            Set(data, "m_ArmorStart", 20);
            var fightLogic = Body(root, "Body", Vector3.zero, data, ("m_HealthRatio", 0.5f), ("m_DisableOnDeath", true));
            var hitbox = HitboxOf(fightLogic);
            root.SetActive(true);
            EngineHost.Step();

            // A starting health of 0 means full health; the hitbox holds its share.
            Assert.Equal(100, fightLogic.Health);
            Assert.Equal(20, fightLogic.Armor);
            Assert.Equal(50, hitbox.Health);

            // The hitbox has 50 health, so 60 kills it, and disabling on death deactivates its
            // object. A later attack kills the body.
            FightLogicHelper.Attack(hitbox, Damage(60));
            Assert.False(hitbox.IsAlive);
            Assert.False(hitbox.gameObject.activeSelf);
            FightLogicHelper.Attack(fightLogic, Damage(50));
            Assert.False(fightLogic.IsAlive);

            // Restore must both revive the body and reactivate and refill the disabled hitbox to
            // its share.
            fightLogic.Restore();

            Assert.True(fightLogic.IsAlive);
            Assert.Equal(100, fightLogic.Health);
            Assert.Equal(20, fightLogic.Armor);
            Assert.True(hitbox.gameObject.activeSelf);
            Assert.True(hitbox.IsAlive);
            Assert.Equal(50, hitbox.Health);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(false, 60, 80, 100, true)]
        [InlineData(false, 100, 10, 100, false)]
        [InlineData(true, 130, 80, 150, true)]
        [InlineData(true, 150, 10, 150, false)]
        public void RestoreHealthAndArmorUpToTheirMaximumOrOvercharge(bool overcharge, int start, float amount, float expected, bool restored)
        {
            var root = Root();
            var data = FightData(100, 100, 0f, 150, 150);
            Set(data, "m_HealthStart", start);
            Set(data, "m_ArmorStart", start);
            var fightLogic = Body(root, "Body", Vector3.zero, data);
            root.SetActive(true);

            // Health and armor use the same start and amount, so both must follow the same capping
            // rule.
            Assert.Equal(restored, fightLogic.RestoreHealth(amount, overcharge));
            Assert.Equal(restored, fightLogic.RestoreArmor(amount, overcharge));

            Assert.Equal(expected, fightLogic.Health);
            Assert.Equal(expected, fightLogic.Armor);
            // Full means exactly at the cap asked about.
            Assert.Equal(expected == 100, fightLogic.CheckHealthFull(false));
            Assert.Equal(expected == 150, fightLogic.CheckHealthFull(true));
            Assert.Equal(expected == 100, fightLogic.CheckArmorFull(false));
            Assert.Equal(expected == 150, fightLogic.CheckArmorFull(true));
            AssertNoExceptions();
        }

        [Fact]
        public void HitboxHoldsItsShareAndMultipliesDamageAbsorbedUpToItsOwnArmor()
        {
            var root = Root();
            var fightLogic = Body(root, "Body", Vector3.zero, FightData(100, 40, 0.5f),
                ("m_HealthRatio", 0.5f), ("m_ArmorRatio", 0.5f), ("m_DamageMultiplier", 2f));
            var hitbox = HitboxOf(fightLogic);
            root.SetActive(true);
            EngineHost.Step();
            Assert.Equal(50, hitbox.Health);
            Assert.Equal(20, hitbox.Armor);

            // 30 doubled is 60; half of it would be absorbed, but the hitbox has only 20 armor.
            DamageInfo info = FightLogicHelper.Attack(hitbox, Damage(30));

            // The 40 not absorbed comes off hitbox and body alike: 50 - 40 = 10 and 100 - 40 = 60.
            // The 20 absorbed empties the hitbox armor and leaves the body 40 - 20 = 20.
            Assert.Equal(20, info.AbsorbedDamage);
            Assert.Equal(40, info.ActualDamage);
            Assert.Equal(10, hitbox.Health);
            Assert.Equal(0, hitbox.Armor);
            Assert.Equal(60, fightLogic.Health);
            Assert.Equal(20, fightLogic.Armor);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(false, 30, false)]
        [InlineData(true, 30, true)]
        [InlineData(false, 120, true)]
        public void HitboxDiesByHealthOrByArmorAndIsDisabled(bool checkDeathAgainstArmor, float damage, bool dies)
        {
            var root = Root();
            var fightLogic = Body(root, "Body", Vector3.zero, FightData(100, 20, 1f),
                ("m_CheckDeathAgaistArmor", checkDeathAgainstArmor), ("m_DisableOnDeath", true));
            var hitbox = HitboxOf(fightLogic);
            root.SetActive(true);
            EngineHost.Step();
            int deaths = 0;
            hitbox.DeathEvent += () => deaths++;

            // All of it goes to armor while there is armor: 20 absorbed, the rest to health.
            FightLogicHelper.Attack(hitbox, Damage(damage));

            // Armor always ends at 0 here, and health is 100 - (damage - 20), written as 120 -
            // damage.
            Assert.Equal(0, hitbox.Armor);
            Assert.Equal(120 - damage, hitbox.Health);
            Assert.Equal(!dies, hitbox.IsAlive);
            Assert.Equal(dies ? 1 : 0, deaths);
            Assert.Equal(!dies, hitbox.gameObject.activeSelf);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(true, 40, 1, 1, false, true, 100, 10, 30)]
        [InlineData(true, 40, 1, 1, true, true, 100, 40, 0)]
        [InlineData(false, 10, 1, 0.35f, false, false, 100, 2, 8)]
        [InlineData(false, 10, 0.2f, 1, true, false, 100, 10, 0)]
        public void DamageInfoSplitsDamageByRatiosAbsorptionAndArmorAvailable(bool viaHitbox, float damage, float healthRatio, float armorRatio,
            bool damageOverride, bool hitboxOverride, int armor, float absorbed, float actual)
        {
            var root = Root();
            // The victim absorbs half, its hitbox's override a quarter, the damage's override all.
            var fightLogic = Body(root, "Body", Vector3.zero, FightData(100, armor, 0.5f),
                ("m_OverrideFLDamageAbsorbtionRatio", hitboxOverride), ("m_DamageAbsorbtionRatioOverride", 0.25f));
            root.SetActive(true);
            EngineHost.Step();
            var damageData = new DamageData(damage, healthRatio, armorRatio);
            Set(damageData, "m_OverrideTargetDamageAbsorbtionRatio", damageOverride);
            // The damage's own override ratio of 1 is used only in rows where damageOverride is
            // true.
            Set(damageData, "m_DamageAbsorbtionRatioOverride", 1f);

            DamageInfo info = viaHitbox
                ? FightLogicHelper.Attack(HitboxOf(fightLogic), damageData)
                : FightLogicHelper.Attack(fightLogic, damageData);

            // The body's health and armor must drop by exactly the actual and absorbed amounts.
            Assert.Equal(absorbed, info.AbsorbedDamage);
            Assert.Equal(actual, info.ActualDamage);
            Assert.Equal(100 - actual, fightLogic.Health);
            Assert.Equal(armor - absorbed, fightLogic.Armor);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void VictimImmunityClearsPainAndStunOnTheHitsCopyOnly(bool immuneToPain, bool immuneToStun)
        {
            var root = Root();
            var data = FightData(100, 0, 0f);
            Set(data, "m_ImmuneToPain", immuneToPain);
            Set(data, "m_ImmuneToStun", immuneToStun);
            var fightLogic = Body(root, "Body", Vector3.zero, data);
            root.SetActive(true);
            // The damage has a pain chance of 0.5 and a stun chance of 0.7.
            var damageData = new DamageData(10, 1, 1, 0.5f, 0.7f);

            DamageInfo info = FightLogicHelper.Attack(fightLogic, damageData);

            // Immunity zeroes a chance only on the copy carried by the DamageInfo. The caller's
            // DamageData keeps both values, as the next two checks show.
            Assert.Equal(immuneToPain ? 0f : 0.5f, info.DamageData.PainChance);
            Assert.Equal(immuneToStun ? 0f : 0.7f, info.DamageData.StunChance);
            Assert.Equal(0.5f, damageData.PainChance);
            Assert.Equal(0.7f, damageData.StunChance);
            AssertNoExceptions();
        }

        [Fact]
        public void EveryFormOfAttackDamagesTheVictimAndNamesTheAttacker()
        {
            var root = Root();
            var attacker = Body(root, "Attacker", new Vector3(5f, 0f, 0f), FightData(100, 0, 0f));
            var victim = Body(root, "Victim", Vector3.zero, FightData(100, 0, 0f));
            var hitbox = HitboxOf(victim);
            root.SetActive(true);
            EngineHost.Step();
            var damage = Damage(5);
            // The array lists each of the eight Attack forms, with and without an attacker, a
            // hitbox target and an out parameter, along with the attacker and hitbox each result
            // must name.
            var forms = new (Func<DamageInfo> attack, FightLogic attacker, Hitbox hitbox)[]
            {
                (() => FightLogicHelper.Attack(victim, damage), null, null),
                (() => FightLogicHelper.Attack(attacker, victim, damage), attacker, null),
                (() => FightLogicHelper.Attack(victim, damage, out DamageInfo i) ? i : null, null, null),
                (() => FightLogicHelper.Attack(attacker, victim, damage, out DamageInfo i) ? i : null, attacker, null),
                (() => FightLogicHelper.Attack(hitbox, damage), null, hitbox),
                (() => FightLogicHelper.Attack(attacker, hitbox, damage), attacker, hitbox),
                (() => FightLogicHelper.Attack(hitbox, damage, out DamageInfo i) ? i : null, null, hitbox),
                (() => FightLogicHelper.Attack(attacker, hitbox, damage, out DamageInfo i) ? i : null, attacker, hitbox),
            };

            // Each form costs 5, so the expected health falls 100, 95 and so on, down to 60 after
            // the last.
            float health = 100;
            foreach (var form in forms)
            {
                DamageInfo info = form.attack();
                health -= 5;
                Assert.NotNull(info);
                Assert.Same(form.attacker, info.Attacker);
                Assert.Same(victim, info.Victim);
                Assert.Same(form.hitbox, info.VictimHitbox);
                Assert.Equal(health, victim.Health);
            }
            // The same DamageData went through all eight attacks, and its base damage is still 5.
            Assert.Equal(5, damage.BaseDamage);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(40f, 9, true)]
        [InlineData(50f, -1, false)]
        [InlineData(40f, 0, false)]
        public void CheckInSightUsesFieldOfViewAsHalfAngleAndDefaultCollidersBlock(float angle, int wallLayer, bool inSight)
        {
            var root = Root();
            var origin = Level.Make("Origin", root.transform, Vector3.zero);
            float rad = angle * Mathf.Deg2Rad;
            // The target sits 10 units from the origin at the row's angle from the z axis.
            var target = Level.Make("Target", root.transform, new Vector3(Mathf.Sin(rad), 0f, Mathf.Cos(rad)) * 10f);
            Add<BoxCollider>(target, ("center", new Vector3(0f, 1f, 0f)), ("size", new Vector3(1f, 2f, 1f)));
            if (wallLayer >= 0)
            {
                // Halfway along the line of sight.
                var wall = Level.Make("Wall", root.transform, new Vector3(Mathf.Sin(rad) * 5f, 1f, Mathf.Cos(rad) * 5f), wallLayer);
                Add<BoxCollider>(wall, ("size", new Vector3(4f, 4f, 0.5f)));
            }
            root.SetActive(true);

            Assert.Equal(inSight, FightLogicHelper.CheckInSight(origin.transform, target.transform, 45f));
            AssertNoExceptions();
        }

        [Fact]
        public void CheckInSightSeesATargetByTheColliderOnItsRigidbodysChild()
        {
            var root = Root();
            var origin = Level.Make("Origin", root.transform, Vector3.zero);
            var target = Level.Make("Target", root.transform, new Vector3(0f, 0f, 10f));
            // The target itself has only a kinematic rigidbody, and its collider sits on a child
            // object.
            Add<Rigidbody>(target, ("isKinematic", true));
            Add<BoxCollider>(Level.Child(target, "Body", new Vector3(0f, 1f, 0f)), ("size", new Vector3(1f, 2f, 1f)));
            root.SetActive(true);

            Assert.True(FightLogicHelper.CheckInSight(origin.transform, target.transform, 45f));
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(0, false, 0f, true)]
        [InlineData(0, true, 0f, false)]
        [InlineData(9, false, 0f, false)]
        [InlineData(0, false, 3f, false)]
        public void CheckCoverFindsDefaultCollidersNotTriggersBetweenTwoObjects(int wallLayer, bool wallIsTrigger, float distance, bool covered)
        {
            var root = Root();
            var from = Level.Make("From", root.transform, new Vector3(0f, 1f, 0f));
            var to = Level.Make("To", root.transform, new Vector3(0f, 1f, 10f));
            Add<BoxCollider>(to);
            if (wallLayer >= 0)
            {
                var wall = Level.Make("Wall", root.transform, new Vector3(0f, 1f, 5f), wallLayer);
                Add<BoxCollider>(wall, ("size", new Vector3(4f, 4f, 0.5f)), ("m_IsTrigger", wallIsTrigger));
            }
            root.SetActive(true);

            Assert.Equal(covered, FPSHelper.CheckCover(from.transform, to.transform, distance));
            AssertNoExceptions();
        }
    }
}
