/*
 * Tests drive one EnemyAttack through the minimal enemy from Enemies.Enemy, with no player or
 * perception. Fight builds the scene and makes the target hit the enemy so that it engages that
 * target. Each test then runs engine time and checks the target's health, the attack and enemy
 * states, or clone counts. Timings rest on the 0.5 s prepare time that Attack sets and on the
 * difficulty from the GameController that Fight creates.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using FPS;
using FPS.Events;
using UnityEngine;
using Xunit;
using static Tests.Enemies;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>
    /// C4: EnemyAttack as a small enemy runs it against a fighter that damaged it (no player rig:
    /// awareness and sight of the player are left to the level).
    /// </summary>
    public class EnemyAttackTests : EngineTest
    {
        /// <summary>An enemy at the origin looking along z and a target 10 ahead that has just hit it.</summary>
        static (Enemy enemy, FightLogic target) Fight(EnemyAttackData attack, GameDifficultyType difficulty = GameDifficultyType.Normal,
            System.Action<GameObject> more = null)
        {
            var root = Root();
            // Made first so the settings asset holding the difficulty exists when attacks read it.
            GameController(root, difficulty);
            var target = Body(root, "Target", new Vector3(0f, 1f, 10f), FightData(100, 0, 0f));
            var enemy = Enemy(root, "Enemy", Vector3.zero, attack);
            more?.Invoke(root);
            root.SetActive(true);
            EngineHost.Step();
            // The target is the attacker here: this 1-point hit is what makes the enemy engage it,
            // since the enemy has no other way to find one.
            FightLogicHelper.Attack(target, enemy.FightLogic, Damage(1));
            return (enemy, target);
        }

        /// <summary>
        /// Counts active objects by exact name; instantiated prefabs carry the "(Clone)" suffix, so
        /// this counts live VFX or projectiles.
        /// </summary>
        static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

        [Fact]
        public void EnemyAttackPreparesFiresItsBurstAtTheTargetCoolsDownAndIsReadyAgain()
        {
            var vfx = Level.Prefab("AttackVFX");
            var data = Attack("Rifle", 10, ("m_BurstCount", 3), ("m_BurstRate", 4f), ("m_AttackCooldownTime", 1f), ("m_AttackVFXPrefab", vfx));
            var enemyStates = new List<EnemyState>();
            var attackStates = new List<EnemyAttackState>();
            // Subscribed before Fight so the earliest states are caught; the final check skips
            // everything before the first Engaging.
            EventManager.EnemyStateEvent += (e, s) => enemyStates.Add(s);
            var (enemy, target) = Fight(data);
            var attack = enemy.GetComponentInChildren<EnemyAttack>();
            attack.AttackStateEvent += s => attackStates.Add(s);

            // Timeline: the attack prepares until 0.5 s and three 10-point shots land by 1.1 s
            // (100 to 70). It is in cooldown at 1.4 s, and by 2.4 s it is Ready and Preparing
            // again with no new shot, since preparing takes another half second.
            EngineHost.Run(0.4f);
            Assert.Equal(EnemyAttackState.Preparing, attack.State);
            Assert.Equal(EnemyState.PrepareAttack, enemy.State);
            Assert.Equal(100, target.Health);

            EngineHost.Run(0.2f);
            Assert.Equal(EnemyState.Attack, enemy.State);
            Assert.Equal(90, target.Health);
            EngineHost.Run(0.5f);
            Assert.Equal(70, target.Health);
            Assert.Equal(3, Count("AttackVFX(Clone)"));

            EngineHost.Run(0.3f);
            Assert.Equal(EnemyAttackState.Cooldown, attack.State);
            Assert.Equal(EnemyState.Engaging, enemy.State);
            EngineHost.Run(1f);

            Assert.Equal(70, target.Health);
            Assert.Equal(new[] { EnemyAttackState.Preparing, EnemyAttackState.Attacking, EnemyAttackState.Cooldown, EnemyAttackState.Ready, EnemyAttackState.Preparing },
                attackStates.Take(5));
            Assert.Equal(new[] { EnemyState.Engaging, EnemyState.PrepareAttack, EnemyState.Attack, EnemyState.Engaging, EnemyState.PrepareAttack },
                enemyStates.SkipWhile(s => s != EnemyState.Engaging).Take(5));
            AssertNoExceptions();
        }

        /// <summary>
        /// With min and max both 0 the maximum acts as 1000, so 900 is in range and 1100 is not;
        /// with 5 to 20, 3 is too close, 10 is inside and 25 is too far.
        /// </summary>
        [Theory]
        [InlineData(0f, 0f, 900f, true)]
        [InlineData(0f, 0f, 1100f, false)]
        [InlineData(5f, 20f, 3f, false)]
        [InlineData(5f, 20f, 10f, true)]
        [InlineData(5f, 20f, 25f, false)]
        public void AttackIsAvailableOnlyWithTheTargetInItsRangeAndAMaximumOfZeroIsAThousand(float min, float max, float distance, bool starts)
        {
            var data = Attack("Rifle", 10, ("m_Range", new MinMaxFloat(min, max)));
            var (enemy, target) = Fight(data, more: root => root.transform.Find("Target").position = new Vector3(0f, 1f, distance));

            // One more frame lets the engaged enemy pick an attack; out of range it stays
            // Engaging.
            EngineHost.Step();

            Assert.Equal(starts ? EnemyState.PrepareAttack : EnemyState.Engaging, enemy.State);
            Assert.Equal(starts ? EnemyAttackState.Preparing : EnemyAttackState.Ready, enemy.GetComponentInChildren<EnemyAttack>().State);
            // Once its target is dead (after any attack it started) it goes back to Idle.
            FightLogicHelper.Attack(target, Damage(100));
            EngineHost.Run(2f);
            Assert.Equal(EnemyState.Idle, enemy.State);
            AssertNoExceptions();
        }

        [Fact]
        public void BurstRateOfZeroFiresTheWholeBurstAtOnce()
        {
            var data = Attack("Shotgun", 10, ("m_BurstCount", 3), ("m_BurstRate", 0f), ("m_AttackCooldownTime", 1f));
            var (enemy, target) = Fight(data);
            // At 0.48 s the 0.5 s preparation is not over; by 0.54 s all three shots (30 damage)
            // have landed and the attack is already in cooldown, with no gap between shots.
            EngineHost.Run(0.48f);
            Assert.Equal(100, target.Health);

            EngineHost.Run(0.06f);

            Assert.Equal(70, target.Health);
            Assert.Equal(EnemyAttackState.Cooldown, enemy.GetComponentInChildren<EnemyAttack>().State);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(true, 90)]
        [InlineData(false, 100)]
        [InlineData(false, 90, true)]
        public void ShotsAimAtTheTrackedTargetOrWhereItStood(bool track, float health, bool homing = false)
        {
            var data = Attack("Rifle", 10, ("m_TrackTarget", track));
            // A homing projectile turns toward where the target went.
            if (homing) Set(data, "m_ProjectileData", Set(Set(Projectile("Plasma", 20f), "m_Homing", true), "m_HomingStrength", 1f));
            var (enemy, target) = Fight(data);
            EngineHost.Run(0.2f);

            // The target steps to x 3 during preparation. A tracking shot still hits it; a
            // non-tracking hitscan shot goes where it stood and misses.
            target.transform.position = new Vector3(3f, 1f, 10f);
            EngineHost.Run(homing ? 1f : 0.5f);

            Assert.Equal(health, target.Health);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(WeaponSpreadProjectionType.Target, 3f)]
        [InlineData(WeaponSpreadProjectionType.View, 1.3f)]
        public void SpreadOffsetsTheAimOnTheTargetOrBendsTheDirection(WeaponSpreadProjectionType projection, float besideX)
        {
            var spread = new WeaponSpread();
            Set(spread, "m_Horizontal", new MinMaxFloat(3f, 3f));
            var data = Attack("Rifle", 10, ("m_Spread", spread), ("m_SpreadProjection", projection));
            FightLogic beside = null;
            // Beside stands where the fixed 3-unit spread should land: 3 to the side under Target
            // projection, which offsets the aim at the target, and 1.3 under View projection,
            // which bends the direction. The target at x 0 is missed in both cases.
            var (enemy, target) = Fight(data, more: root => beside = Body(root, "Beside", new Vector3(besideX, 1f, 10f), FightData(100, 0, 0f)));

            EngineHost.Run(0.6f);

            Assert.Equal(100, target.Health);
            Assert.Equal(90, beside.Health);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(false, GameDifficultyType.VeryEasy, 90)]
        [InlineData(false, GameDifficultyType.Normal, 80)]
        [InlineData(false, GameDifficultyType.Hard, 70)]
        [InlineData(false, GameDifficultyType.Nightmare, 20)]
        [InlineData(true, GameDifficultyType.VeryEasy, 95)]
        [InlineData(true, GameDifficultyType.Easy, 90)]
        [InlineData(true, GameDifficultyType.Hard, 70)]
        [InlineData(true, GameDifficultyType.Nightmare, 20)]
        public void HitscanOrProjectileDamageIsScaledByDifficulty(bool projectile, GameDifficultyType difficulty, float health)
        {
            // Expected scaling of 20 damage: hitscan gives 10, 20, 30 and 80 on VeryEasy, Normal,
            // Hard and Nightmare. A projectile gives 5 on VeryEasy and 10 on Easy, and the same 30
            // and 80 on Hard and Nightmare.
            var data = Attack("Gun", 20);
            if (projectile) Set(data, "m_ProjectileData", Projectile("Plasma", 20f));
            var (enemy, target) = Fight(data, difficulty);
            FightLogic attacker = null;
            // The projectile has its own FightLogic, yet the hit must be credited to the enemy's.
            target.DamageTakenEvent += info => attacker = info.Attacker;

            // The shot leaves after half a second; a projectile then flies the 9 units at 20 a second.
            EngineHost.Run(0.6f);
            Assert.Equal(projectile ? 1 : 0, Count("Plasma(Clone)"));
            Assert.Equal(projectile ? 100 : health, target.Health);
            EngineHost.Run(0.9f);

            Assert.Equal(health, target.Health);
            Assert.Same(enemy.FightLogic, attacker);
            // Gone well before its 3 s lifetime, so it was removed on hitting.
            Assert.Equal(0, Count("Plasma(Clone)"));
            AssertNoExceptions();
        }
    }
}
