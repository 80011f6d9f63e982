/*
 * Tests run the real start level and cover the spawner's pooling and respawn, the soldier's cycle
 * from idle through engaging and searching back to idle, what wakes it, how damage, pain and stun
 * turn it, its death and removal, and its shots at the player. Helpers find the spawner and the
 * one living enemy, read the soldier prefab's data asset and kill with overwhelming damage. Data
 * edits come after loading but before the spawn at 1 s, so the spawned soldier uses them.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using FPS;
using FPS.Data;
using FPS.Events;
using QUARILOR.AssetsManager;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>
    /// C2, C3 and the end of C4 on the start's level: its spawner spawns the soldier 10 ahead of the
    /// player, facing it, a second after the level loads.
    /// </summary>
    public class EnemyTests : EngineTest
    {
        static MapController Map => MapController.Instance;
        static EnemySpawner Spawner => Object.FindObjectOfType<EnemySpawner>();
        /// <summary>
        /// Single throws unless exactly one enemy is alive; dead enemies stay in the scene for ten
        /// seconds and are skipped here.
        /// </summary>
        static Enemy Living => Object.FindObjectsOfType<Enemy>().Single(e => e.FightLogic.IsAlive);

        /// <summary>The soldier prefab's data, as the spawner finds the prefab.</summary>
        static EnemyData SoldierData()
        {
            AssetsManager.Instance.Get("enemies", Level.EnemyType.TypeStr, out GameObject prefab);
            // Returns the asset the prefab references, so Set on it changes the data that later
            // soldiers spawn with.
            return (EnemyData)Level.Get(prefab.GetComponent<Enemy>(), "m_Data");
        }

        /// <summary>
        /// 1000 is far above the soldier's 150 health, so one call kills it.
        /// </summary>
        static void Kill(Enemy enemy) => FightLogicHelper.Attack(enemy.FightLogic, new DamageData(1000f));

        [Fact]
        public void SpawnerSpawnsItsEnemyFromItsPoolAfterTheDelayAndAgainAfterItDies()
        {
            Level.Load();
            Set(Spawner, "m_AutoRespawn", true);
            // Spawn timing is checked on both sides of the 1 s delay: there is no enemy at 0.9 s
            // and one at 1.1 s, inside the spawner's pool object.
            EngineHost.Run(0.9f);
            Assert.Empty(Object.FindObjectsOfType<Enemy>());

            EngineHost.Run(0.2f);
            Enemy enemy = Living;
            Assert.Equal(Level.EnemySpawnPosition, enemy.transform.position);
            Assert.Equal("Pool [EnemySpawner_Soldier]", enemy.transform.parent.name);
            Assert.Equal(2, enemy.transform.parent.childCount);
            Assert.Equal(1, Map.m_EnemiesTotal);

            // The kill is counted at once. The respawn follows the same 1 s delay and gives a new
            // instance at full health while the dead one is still in the scene.
            Kill(enemy);
            Assert.Equal(1, Map.m_Kills);
            EngineHost.Run(0.9f);
            Assert.Equal(1, Map.m_EnemiesTotal);
            EngineHost.Run(0.2f);

            Assert.Equal(2, Map.m_EnemiesTotal);
            Assert.NotSame(enemy, Living);
            Assert.Equal(150, Living.FightLogic.Health);
            Assert.Equal(Level.EnemySpawnPosition, Living.transform.position);
            AssertNoExceptions();
        }

        [Fact]
        public void SpawnerSpawnsNothingWithoutItsPrefabNorAfterADeathWithoutAutoRespawn()
        {
            Level.Load();
            var root = Root();
            // Its enemy type names no prefab, so it must log the error and spawn nothing, while
            // the level's own spawner still spawns the soldier.
            var ghost = Add<EnemySpawner>(Level.Make("GhostSpawner", root.transform), ("m_EnemyType", Level.Asset<EnemyTypeSO>("Ghost")));
            root.SetActive(true);
            EngineHost.Run(1.1f);
            Assert.Contains(EngineHost.Log, l => l.type == LogType.Error && l.text == "GhostSpawner: Cannot find enemy prefab [Ghost]");
            Assert.Equal(0, ghost.transform.childCount);

            // The level's spawner has auto-respawn off, so two seconds pass with no new spawn and
            // only the dead soldier remains.
            Kill(Living);
            EngineHost.Run(2f);

            Assert.Equal(1, Map.m_EnemiesTotal);
            Assert.Single(Object.FindObjectsOfType<Enemy>());
            AssertNoExceptions();
        }

        [Fact]
        public void EnemyWakesEngagesChasesAndAttacksThePlayerThenSearchesAndGoesBackToIdle()
        {
            var states = new List<EnemyState>();
            EventManager.EnemyStateEvent += (e, s) => states.Add(s);
            Level.Load();
            EngineHost.Run(1.1f);
            Enemy enemy = Living;
            var agent = enemy.GetComponent<NavMeshAgent>();
            var awareness = (SphereCollider)Level.Get(enemy, "m_AwarenessTrigger");
            Transform player = FPSControllers.CharacterController.transform;
            // Awareness starts at 20, grows to 30 while engaged and returns to 20 once the soldier
            // is idle again.
            Assert.Equal((2f, 180f, 20f), (agent.speed, agent.angularSpeed, awareness.radius));
            Assert.Equal(EnemyState.Evaluating, enemy.State);

            // Engaged after a second, it attacks at once, then chases.
            EngineHost.Run(2.3f);
            Assert.Equal(EnemyState.Engaging, enemy.State);
            Assert.Equal(player.position, agent.destination);
            Assert.Equal(30f, awareness.radius);

            // Cover between them: it chases on for its search delay, then searches where it last saw the player.
            var cover = new GameObject("Cover");
            cover.transform.position = new Vector3(0f, 1f, 2.5f);
            cover.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 0.5f);
            EngineHost.Run(2.1f);
            Assert.Equal(EnemyState.Searching, enemy.State);
            Assert.True(enemy.transform.position.z < 6f);
            Assert.Equal(player.position, agent.destination);

            // The full state list shows a single attack cycle. Back at Idle, the agent heads for
            // the spawn point and is moving.
            EngineHost.Run(4.1f);
            Assert.Equal(new[] { EnemyState.Idle, EnemyState.Evaluating, EnemyState.Engaging, EnemyState.PrepareAttack, EnemyState.Attack,
                EnemyState.Engaging, EnemyState.Searching, EnemyState.Idle }, states);
            Assert.Equal(Level.EnemySpawnPosition, agent.destination);
            Assert.False(agent.isStopped);
            Assert.Equal(20f, awareness.radius);
            AssertNoExceptions();
        }

        /// <summary>
        /// Seen from behind, the player wakes the enemy in its awareness radius only by moving
        /// upright; gunfire wakes it within the engagement radius when the player is in its view.
        /// </summary>
        [Theory]
        [InlineData(true, 20f, 30f, "walk", EnemyState.Evaluating)]
        [InlineData(true, 20f, 30f, "crouch", EnemyState.Idle)]
        [InlineData(false, 5f, 30f, "fire", EnemyState.Evaluating)]
        [InlineData(true, 5f, 30f, "fire", EnemyState.Idle)]
        [InlineData(false, 5f, 8f, "fire", EnemyState.Idle)]
        public void EnemyWakesOnThePlayerMovingInItsRadiusOrFiringInItsView(bool facingAway, float awareness, float engagement, string act, EnemyState state)
        {
            // The soldier spawns 10 ahead, so an awareness radius of 20 reaches the player and one
            // of 5 does not. Walking upright wakes it from behind and crouching does not. Firing
            // wakes it only when it faces the player within the engagement radius, and 8 is too
            // short.
            Level.Load();
            Set(SoldierData(), "m_AwarenessRadius", awareness);
            Set(SoldierData(), "m_EngagementRadius", engagement);
            if (facingAway) Spawner.transform.rotation = Quaternion.identity;
            EngineHost.Run(1.1f);
            Enemy enemy = Living;
            Assert.Equal(EnemyState.Idle, enemy.State);

            if (act == "crouch")
            {
                // The crouched capsule lands before it can walk.
                EngineHost.SetButton("Crouch", true);
                EngineHost.Run(1f);
            }
            // Firing is raised directly as the weapon event; walking and crouching both move
            // forward on the vertical axis.
            if (act == "fire") EventManager.WeaponEvents._PlayerWeaponFiredEvent(WeaponController.Instance.ActiveWeapon);
            else EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Run(0.3f);

            Assert.Equal(state, enemy.State);
            if (state == EnemyState.Idle) Assert.Equal(Level.EnemySpawnPosition, enemy.transform.position);
            AssertNoExceptions();
        }

        /// <summary>A rival's hit makes it the target; pain and stun (unless immune) hold the enemy 1 and 2 seconds.</summary>
        [Theory]
        [InlineData(0f, 0f, "", EnemyState.Engaging, 0f)]
        [InlineData(1f, 0f, "", EnemyState.Pain, 1f)]
        [InlineData(1f, 1f, "m_ImmuneToPain", EnemyState.Stunned, 2f)]
        [InlineData(0f, 1f, "m_ImmuneToStun", EnemyState.Engaging, 0f)]
        public void DamageTurnsTheEnemyOnItsAttackerAfterPainOrStun(float pain, float stun, string immunity, EnemyState state, float recovery)
        {
            // A pain chance of 1 gives Pain for 1 s. Pain immunity lets a stun chance of 1 stun it
            // for 2 s instead. Stun immunity, like no chance at all, leaves it Engaging at once.
            Level.Load();
            if (immunity != "") Set(SoldierData().FightLogicData, immunity, true);
            var root = Root();
            FightLogic rival = Body(root, "Rival", new Vector3(4f, 0f, 14f), FightData(100, 0, 0f));
            root.SetActive(true);
            EngineHost.Run(1.1f);
            Enemy enemy = Living;

            // The rival is the attacker, so the soldier turns on it rather than on the player.
            FightLogicHelper.Attack(rival, enemy.FightLogic, new DamageData(1f, painChance: pain, stunChance: stun));
            Assert.Equal(state, enemy.State);
            if (recovery > 0f)
            {
                // The state must still hold 0.1 s before the recovery time and be left 0.1 s after
                // it.
                EngineHost.Run(recovery - 0.1f);
                Assert.Equal(state, enemy.State);
                EngineHost.Run(0.2f);
            }

            EngineHost.Step();
            Assert.Equal(EnemyState.Engaging, enemy.State);
            Assert.Equal(rival.transform.position, enemy.GetComponent<NavMeshAgent>().destination);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DeadEnemyStopsIsCountedAndLeavesAfterTenSecondsToItsPoolOrDestroyed(bool pooled)
        {
            // The pooled case kills the spawner's soldier; the other kills Grunt, built under a
            // plain root and so outside any pool.
            Level.Load();
            var root = Root();
            Enemy grunt = Enemies.Enemy(root, "Grunt", new Vector3(5f, 0f, 10f));
            root.SetActive(true);
            EngineHost.Run(1.1f);
            Enemy enemy = pooled ? Object.FindObjectsOfType<Enemy>().Single(e => e != grunt) : grunt;

            Kill(enemy);
            Assert.Equal(EnemyState.Dead, enemy.State);
            Assert.False(enemy.GetComponent<NavMeshAgent>().enabled);
            Assert.False(((Collider)Level.Get(enemy, "m_Collider")).enabled);
            Assert.Equal(1, Map.m_Kills);
            EngineHost.Run(9.9f);
            Assert.True(enemy.gameObject.activeSelf);
            EngineHost.Run(0.2f);

            // Unity's overloaded == makes a destroyed object compare equal to null, which tells a
            // destroyed enemy from one returned to its pool and deactivated.
            Assert.Equal(pooled, enemy != null);
            if (pooled) Assert.False(enemy.gameObject.activeSelf);
            AssertNoExceptions();
        }

        [Fact]
        public void EnemyShootsThePlayerInBurstsOfThreeWithItsAttacksAnimation()
        {
            Level.Load();
            AssetsManager.Instance.Get("enemies", Level.EnemyType.TypeStr, out GameObject prefab);
            // Put on the prefab's attack data before the spawn, then looked for among the clips of
            // the spawned soldier's animator controller.
            var shoot = AnimationClip.Create("RifleShoot", 0.75f);
            Set(prefab.GetComponentInChildren<EnemyAttack>().Data, "m_AttackAnimationClip", shoot);
            FightLogic player = FPSControllers.PlayerController.FightLogic;
            // It spawns at 1 s, engages at 2 s and prepares its rifle for half a second.
            EngineHost.Run(2.5f);
            Assert.Equal(100, player.Health);

            // By 3.3 s the burst has hit for 15 in total; by 4.0 s no second burst has landed.
            EngineHost.Run(0.8f);
            Assert.Equal(85, player.Health);
            Assert.Contains(shoot, Living.GetComponent<Animator>().runtimeAnimatorController.animationClips);
            EngineHost.Run(0.7f);
            Assert.Equal(85, player.Health);
            AssertNoExceptions();
        }

        [Fact]
        public void AfterTheArmorPickupTheSoldiersShotsTakeArmorFirst()
        {
            Level.Load();
            MoveTo(Level.ArmorPickupPosition);
            FightLogic player = FPSControllers.PlayerController.FightLogic;
            var hits = new List<DamageInfo>();
            player.DamageTakenEvent += hits.Add;
            EngineHost.Run(3.5f);

            // Each of the three hits splits 5 damage into 3 to health and 2 to armor: health goes
            // from 100 to 91, and armor ends at 19 after absorbing 6.
            Assert.Equal(3, hits.Count);
            Assert.All(hits, h => Assert.Equal((3f, 2f), (h.ActualDamage, h.AbsorbedDamage)));
            Assert.Equal((91f, 19f), (player.Health, player.Armor));
            AssertNoExceptions();
        }

        [Fact]
        public void PausingStopsTheSoldierAndThePlayersWeaponWithFireHeld()
        {
            Level.Load();
            // The soldier engages at 2 s and fires its first burst at 2.5 s.
            EngineHost.Run(2.2f);
            FightLogic player = FPSControllers.PlayerController.FightLogic;
            Weapon pistol = WeaponController.Instance.ActiveWeapon;
            // Wounds the soldier by 80 with no attacker, leaving 70 of its 150, to check that the
            // wounds outlast the pause.
            FightLogicHelper.Attack(Living.FightLogic, new DamageData(80f));
            PlayerTests.Tap("Menu");
            EngineHost.SetButton("Fire", true);
            EngineHost.Run(3f);
            // The player is unhurt, and the pistol's magazine holds 12 although Fire was held.
            Assert.Equal((100f, 12), (player.Health, pistol.BulletsInMagazine));

            // Resuming keeps the soldier's wounds and its target: its shots start again.
            EngineHost.SetButton("Fire", false);
            PlayerTests.Tap("Menu");
            // One second after resuming, the soldier, still at 70, has hit the player again.
            EngineHost.Run(1f);
            Assert.Equal(70f, Living.FightLogic.Health);
            Assert.True(player.Health < 100f);
            AssertNoExceptions();
        }
    }
}
