/*
 * Checks explosions, objects that break on death and objects that spawn an explosion on death, all
 * driven by the engine host's clock. Each test builds its objects under an inactive root, sets
 * their private fields by name, activates the root, then triggers an explosion or a death. It then
 * advances time with Step, one frame, or Run, a span of seconds, and asserts on health,
 * visibility, light, audio and whether the object still exists. The Data and MakeExplosion helpers
 * give every test the same explosion setup, so the damage numbers below follow from radius 4 and
 * 100 damage.
 */
using System.Linq;
using Example;
using FPS;
using QUARILOR.Pooling;
using UnityEngine;
using Xunit;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>C5: Explosion, Destructible and Explosive.</summary>
    public class ExplosionTests : EngineTest
    {
        /// <summary>Radius 4, 100 damage falling linearly from the centre to the edge.</summary>
        static ExplosionData Data(float delay = 0f)
        {
            // The linear curve maps distance over radius to a damage factor, so a victim 2 units
            // away gets 100 × (1 − 2/4) = 50. A delay of zero lets a single Step apply the damage.
            return Level.Asset<ExplosionData>("ExplosionData",
                ("m_DamageData", Damage(100)),
                ("m_Radius", 4f),
                ("m_DamageFalloffCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f)),
                ("m_ClipExplode", AudioClip.Create("boom", 2f)),
                ("m_ExplosionDelay", delay));
        }

        /// <summary>An explosion as its prefab holds it: model, audio source and light.</summary>
        static Explosion MakeExplosion(GameObject go, ExplosionData data, bool autoExplode = false)
        {
            // The model child is what the tests expect to stay hidden until the delay has passed.
            var model = Level.Child(go, "Model");
            return Add<Explosion>(go,
                ("m_Data", data),
                ("m_ModelRoot", model.transform),
                ("m_AudioSource", Add<AudioSource>(go)),
                ("m_Light", Add<Light>(go, ("m_Intensity", 3f))),
                ("m_AutoExplode", autoExplode));
        }

        /// <summary>
        /// Reads the private model root back by its field name, because the test cannot reach it
        /// any other way.
        /// </summary>
        static Transform ModelOf(Explosion explosion) => (Transform)Level.Get(explosion, "m_ModelRoot");

        [Fact]
        public void ExplosionWaitsItsDelayThenShowsItselfDamagesByFalloffPlaysAndIsDestroyed()
        {
            var root = Root();
            // A 0.5 second delay, so the assertions can look at the explosion both before and
            // after it goes off.
            var explosion = MakeExplosion(Level.Make("Explosion", root.transform), Data(delay: 0.5f));
            // Two units away is half the radius, which the linear falloff turns into 50 damage.
            var victim = Body(root, "Victim", new Vector3(2f, 0f, 0f), FightData(100, 0, 0f));
            root.SetActive(true);
            EngineHost.Step();
            var light = explosion.GetComponent<Light>();

            explosion.Explode();
            // 0.4 seconds is still inside the 0.5 second delay, so the model is hidden, the light
            // is off and the victim is untouched.
            EngineHost.Run(0.4f);
            Assert.False(ModelOf(explosion).gameObject.activeSelf);
            Assert.False(light.enabled);
            Assert.Equal(100, victim.Health);

            // 0.4 + 0.12 = 0.52 seconds, just past the delay.
            EngineHost.Run(0.12f);
            Assert.True(ModelOf(explosion).gameObject.activeSelf);
            // The scale is half the radius in both this test and the Explosive test: radius 4
            // gives 2 here, and radius 2 gives 1 there.
            Assert.Equal(Vector3.one * 2f, explosion.transform.localScale);
            Assert.True(light.enabled);
            // The light's range matches the explosion's radius.
            Assert.Equal(4f, light.range);
            // The intensity begins at the 3 set in MakeExplosion and is already fading, so it sits
            // between 2 and 3.
            Assert.InRange(light.intensity, 2f, 3f);
            // Half the radius away on a linear falloff: half the damage.
            Assert.Equal(50, victim.Health);
            Assert.True(explosion.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("boom", explosion.GetComponent<AudioSource>().clip.name);

            EngineHost.Run(0.5f);
            Assert.InRange(light.intensity, 0.01f, 0.5f);
            EngineHost.Run(0.5f);
            // Unity's overloaded equality reports a destroyed object as null. An explosion placed
            // directly in the scene is gone after about 1.5 seconds.
            Assert.True(explosion == null);
            AssertNoExceptions();
        }

        [Fact]
        public void ExplosionDamagesHitboxesInRadiusUnlessADefaultColliderStandsBetween()
        {
            var root = Root();
            // With no delay, the damage lands in the Step right after Explode.
            var explosion = MakeExplosion(Level.Make("Explosion", root.transform), Data());
            // Six units away is beyond the radius of 4.
            var outside = Body(root, "Outside", new Vector3(0f, 0f, -6f), FightData(100, 0, 0f));
            var covered = Body(root, "Covered", new Vector3(0f, 0f, 2f), FightData(100, 0, 0f));
            var behindEnemy = Body(root, "BehindEnemy", new Vector3(0f, 0f, -2f), FightData(100, 0, 0f));
            // A default-layer wall at z 1 stands between the centre and the body at z 2, so that
            // body takes nothing.
            Add<BoxCollider>(Level.Make("Wall", root.transform, new Vector3(0f, 0f, 1f)), ("size", new Vector3(2f, 4f, 0.2f)));
            // A wall on the Enemy layer does not block, so the body behind it at distance 2 still
            // takes 50.
            Add<BoxCollider>(Level.Make("EnemyWall", root.transform, new Vector3(0f, 0f, -1f), Level.Layer("Enemy")), ("size", new Vector3(2f, 4f, 0.2f)));
            root.SetActive(true);

            explosion.Explode();
            EngineHost.Step();

            Assert.Equal(100, outside.Health);
            Assert.Equal(100, covered.Health);
            Assert.Equal(50, behindEnemy.Health);
            AssertNoExceptions();
        }

        [Fact]
        public void ExplodesOnceUntilReenabledNotWithoutDataAndAPooledOneStays()
        {
            var prefab = Level.Prefab("Explosion");
            // The prefab's explosion has no data, so a bare Explode on it only logs an error.
            MakeExplosion(prefab, null);
            PoolManager.CreatePool(new PoolData("explosion", prefab, 1));
            var root = Root();
            // 1000 health, so three hits of 50 never kill the victim and every hit shows in its
            // health.
            var victim = Body(root, "Victim", new Vector3(2f, 0f, 0f), FightData(1000, 0, 0f));
            root.SetActive(true);

            // The pool holds one object, so the later GetObject has to hand back this same
            // instance.
            PoolManager.GetObject("explosion", Vector3.zero, Quaternion.identity, out Explosion explosion);
            explosion.Explode();
            EngineHost.Step();
            Assert.Equal(1000, victim.Health);
            Assert.Contains(EngineHost.Log, l => l.type == LogType.Error && l.text.Contains("has no data"));

            // Of these two calls, only the first deals damage: 1000 − 50 = 950. The second logs
            // the "already exploded" warning.
            explosion.Explode(Data());
            explosion.Explode(Data());
            EngineHost.Run(2f);
            Assert.Equal(950, victim.Health);
            Assert.Contains(EngineHost.Log, l => l.type == LogType.Warning && l.text.Contains("already exploded"));
            // Unlike the explosion in the first test, the pooled one is still alive 2 seconds
            // after exploding.
            Assert.False(explosion == null);

            // After it goes back to the pool and is taken out again, the same instance can explode
            // once more, bringing the victim to 900.
            explosion.GetComponent<PoolObject>().ReturnToPool(0f);
            PoolManager.GetObject("explosion", Vector3.zero, Quaternion.identity, out Explosion again);
            Assert.Same(explosion, again);
            again.Explode(Data());
            EngineHost.Step();
            Assert.Equal(900, victim.Health);
            AssertNoExceptions();
        }

        /// <summary>
        /// With auto-explode on, the victim at half the radius drops to 50. With it off, the victim
        /// stays at 100.
        /// </summary>
        [Theory]
        [InlineData(true, 50)]
        [InlineData(false, 100)]
        public void AutoExplodeExplodesOnEnable(bool autoExplode, float health)
        {
            var root = Root();
            MakeExplosion(Level.Make("Explosion", root.transform), Data(), autoExplode);
            var victim = Body(root, "Victim", new Vector3(2f, 0f, 0f), FightData(100, 0, 0f));
            root.SetActive(true);

            // Nothing calls Explode here, so any damage can only come from exploding on enable.
            EngineHost.Run(0.1f);

            Assert.Equal(health, victim.Health);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DestructibleActsOnItsDeathAfterItsDelay(bool deactivate)
        {
            var root = Root();
            // 10 health, so the single hit of 20 below kills the crate.
            var crate = Body(root, "Crate", Vector3.zero, FightData(10, 0, 0f));
            var destructible = Add<Destructible>(crate.gameObject, ("m_ClipOnDestruction", AudioClip.Create("crash", 1f)), ("m_Delay", 0.5f),
                ("m_DeactivateGameObject", deactivate));
            root.SetActive(true);
            EngineHost.Step();

            FightLogicHelper.Attack(crate, Damage(20));
            // 0.4 seconds is inside the 0.5 second delay, so the crate is still active and no
            // object named after the clip exists yet.
            EngineHost.Run(0.4f);
            Assert.True(crate.gameObject.activeSelf);
            Assert.Null(GameObject.Find("crash"));

            // Past the delay, the crate is deactivated only if the deactivate flag is set. A
            // separate object named after the clip is playing it.
            EngineHost.Run(0.12f);
            Assert.Equal(!deactivate, crate.gameObject.activeSelf);
            Assert.True(GameObject.Find("crash").GetComponent<AudioSource>().isPlaying);
            AssertNoExceptions();
        }
    
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExplosiveSpawnsItsExplosionWithTheOverrideOnDeathAndShakesTheCameraNearThePlayer(bool fromPrefab)
        {
            // The full level is loaded because the camera shake and camera offset belong to the
            // player's character.
            LoadLevel();
            var prefab = MakeExplosion(Level.Prefab("Blast"), Data());
            // When the explosive has no prefab, it has to take its explosion from the "blast"
            // pool, which holds two, one for each barrel.
            if (!fromPrefab) PoolManager.CreatePool(new PoolData("blast", prefab.gameObject, 2));
            // One barrel is at distance about 4.2 from the origin and the other about 15.3, which
            // are the near and far cases for the camera shake.
            var barrels = new[] { new Vector3(3f, 0f, 3f), new Vector3(15f, 0f, 3f) }.Select(position =>
            {
                var root = Root("Barrel");
                root.transform.position = position;
                var body = Body(root, "Barrel", Vector3.zero, FightData(10, 0, 0f));
                // The override sets the radius to 2, which the assertion below expects to show up
                // as a scale of 1.
                return Add<Explosive>(body.gameObject, ("m_ExplosionPrefab", fromPrefab ? prefab : null), ("m_ExplosionPoolKey", "blast"),
                    ("m_ExplosionDataOverride", Set(Data(), "m_Radius", 2f)));
            }).ToList();
            var animations = FPSCharacterController.Instance.CharacterAnimations;
            foreach (var barrel in barrels)
            {
                // The Explosive sits on the body, and the body's parent is the barrel's own
                // inactive root, so this switches on one barrel at a time.
                barrel.transform.parent.gameObject.SetActive(true);
                EngineHost.Step();
                FightLogicHelper.Attack(barrel.GetComponent<FightLogic>(), Damage(20));
                EngineHost.Step();

                // Exactly one explosion must sit at the barrel's position, whether it came from
                // the prefab or from the pool.
                var blast = Object.FindObjectsOfType<Explosion>().Single(e => e.transform.position == barrel.transform.position);
                Assert.Equal(Vector3.one, blast.transform.localScale);
                Assert.False(barrel.gameObject.activeSelf);
                // Only the barrel near the player turns on the camera shake.
                Assert.Equal(barrel == barrels[0], (bool)Level.Get(animations, "m_CamShakeEnabled"));
                EngineHost.Step();
                // A frame later, the shake has moved the camera offset away from zero, again only
                // for the near barrel.
                Assert.Equal(barrel == barrels[0], FPSCharacterController.Instance.CameraOffset.Position != Vector3.zero);
                // A second passes before the next barrel is switched on.
                EngineHost.Run(1f);
            }
            AssertNoExceptions();
        }
}
}
