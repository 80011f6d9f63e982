/*
 * These tests check two damage sources against fight logic bodies built by shared helpers.
 * DamageDealer hurts whatever is in its trigger box: once on entry, then on a fixed interval,
 * tracking the latest fighter in as its target. Laser casts a line from its own position, damages
 * what it hits per second, and plays activate and deactivate sounds. Each test builds objects
 * under an inactive root, activates it, then advances engine time with EngineHost.Step or Run
 * before asserting. Every test ends by checking that no exception was logged.
 */
using System.Collections.Generic;
using Example;
using FPS;
using FPS.Audio;
using UnityEngine;
using Xunit;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>C6: DamageDealer and Laser.</summary>
    public class DamageDealerTests : EngineTest
    {
        /// <summary>
        /// Builds a dealer whose trigger box is 2 by 4 by 2 around the root's origin, so a body
        /// moved to the origin is inside it and a body at x = 10 is outside.
        /// </summary>
        static DamageDealer Dealer(GameObject root, float damage, float interval)
        {
            var go = Level.Make("Dealer", root.transform);
            Add<BoxCollider>(go, ("size", new Vector3(2f, 4f, 2f)), ("m_IsTrigger", true));
            return Add<DamageDealer>(go, ("m_DamageData", Damage(damage)), ("m_DamageInterval", interval));
        }

        [Fact]
        public void DamageDealerHurtsWhatEntersItsTriggerAtOnceThenEveryIntervalUntilItLeaves()
        {
            // The victim starts 10 units away on x, outside the trigger, so nothing is hit until
            // it is moved in.
            var root = Root();
            var dealer = Dealer(root, 10, 1f);
            var victim = Body(root, "Victim", new Vector3(10f, 0f, 0f), FightData(100, 0, 0f));
            root.SetActive(true);
            EngineHost.Step();

            // Entering costs one hit at once: 100 - 10 = 90. After 0.9 seconds the interval of 1
            // has not passed, and at 1.1 seconds the second hit leaves 80.
            victim.transform.position = Vector3.zero;
            EngineHost.Step();
            Assert.Same(victim, dealer.m_Target);
            Assert.Equal(90, victim.Health);
            EngineHost.Run(0.9f);
            Assert.Equal(90, victim.Health);
            EngineHost.Run(0.2f);
            Assert.Equal(80, victim.Health);

            // Leaving clears the target, and two more seconds add no damage.
            victim.transform.position = new Vector3(10f, 0f, 0f);
            EngineHost.Step();
            Assert.Null(dealer.m_Target);
            EngineHost.Run(2f);
            Assert.Equal(80, victim.Health);

            // The object is kept so the checks below can show that Remove destroys only the dealer
            // component. Unity's overloaded equality makes a destroyed component compare equal to
            // null.
            var dealerObject = dealer.gameObject;
            dealer.Remove();
            EngineHost.Step();
            Assert.True(dealer == null);
            Assert.False(dealerObject == null);
            AssertNoExceptions();
        }

        [Fact]
        public void LatestFighterInIsTheTargetAndOnlyItsLeavingDropsIt()
        {
            var root = Root();
            var dealer = Dealer(root, 10, 1f);
            var first = Body(root, "First", new Vector3(10f, 0f, 0f), FightData(100, 0, 0f));
            var second = Body(root, "Second", new Vector3(-10f, 0f, 0f), FightData(100, 0, 0f));
            root.SetActive(true);

            // The two bodies enter one step apart, so the second is the latest in.
            first.transform.position = Vector3.zero;
            EngineHost.Step();
            second.transform.position = Vector3.zero;
            EngineHost.Step();
            Assert.Same(second, dealer.m_Target);
            // The first leaving while the second stays does not clear or change the target.
            first.transform.position = new Vector3(10f, 0f, 0f);
            EngineHost.Step();
            Assert.Same(second, dealer.m_Target);
            AssertNoExceptions();
        }

        [Fact]
        public void DamageDealerOnAFightLogicHurtsItsOwnEveryInterval()
        {
            var root = Root();
            var body = Body(root, "Body", Vector3.zero, FightData(100, 0, 0f));
            // With Init on the body's own object, the dealer hurts that body without any trigger
            // entry. Damage 5 at interval 0.5 takes two hits within 0.9 seconds, leaving 90.
            Add<DamageDealer>(body.gameObject).Init(Damage(5), 0.5f);
            root.SetActive(true);

            EngineHost.Run(0.9f);

            Assert.Equal(90, body.Health);
            AssertNoExceptions();
        }

        /// <summary>A laser at (0, 1, 0) looking along z, with its activate and deactivate sounds.</summary>
        static Laser MakeLaser(GameObject root, float damagePerSecond, bool autostart = false)
        {
            // The laser starts at (0, 1, 0). The victims below are placed at y = 1, in line with
            // it along z.
            var go = Level.Make("Laser", root.transform, new Vector3(0f, 1f, 0f));
            var source = Add<AudioSource>(go);
            var sounds = Add<AudioClipCollection>(go, ("m_AudioSource", source));
            sounds.m_ItemList = new List<AudioClipCollectionItem>
            {
                new AudioClipCollectionItem("activate", AudioClip.Create("activate", 1f)),
                new AudioClipCollectionItem("deactivate", AudioClip.Create("deactivate", 1f)),
            };
            // Autostart is off unless asked, so the line stays disabled until Activate is called.
            return Add<Laser>(go, ("m_LineRenderer", Add<LineRenderer>(go)), ("m_ACC", sounds), ("m_DamageData", Damage(damagePerSecond)),
                ("m_Autostart", autostart));
        }

        [Fact]
        public void LaserDrawsToTheHitboxItHitsDamagesItPerSecondAndEndsAfterItsDuration()
        {
            var root = Root();
            var laser = MakeLaser(root, 50);
            var victim = Body(root, "Victim", new Vector3(0f, 1f, 10f), FightData(100, 0, 0f));
            root.SetActive(true);
            EngineHost.Step();
            var line = laser.GetComponent<LineRenderer>();
            var source = laser.GetComponent<AudioSource>();
            Assert.False(line.enabled);

            // Activated for 1 second at 50 per second. The activate clip is set on the source at
            // once.
            laser.Activate(1f);
            Assert.Equal("activate", source.clip.name);
            EngineHost.Run(0.5f);

            // The line runs from the laser to 9.5, where it meets the victim's hitbox short of the
            // body's position at z = 10. Half a second at 50 per second has cost 25 health.
            Assert.True(line.enabled);
            Assert.Equal(new Vector3(0f, 1f, 0f), line.GetPosition(0));
            Assert.Equal(new Vector3(0f, 1f, 9.5f), line.GetPosition(1));
            Assert.Equal(75, victim.Health);

            // At 1.1 seconds the duration is over and the deactivate clip is playing. About 50
            // damage was dealt, and the range allows for frame timing.
            EngineHost.Run(0.6f);
            Assert.False(line.enabled);
            Assert.Equal("deactivate", source.clip.name);
            Assert.True(source.isPlaying);
            Assert.InRange(victim.Health, 47, 50);
            float health = victim.Health;
            EngineHost.Run(1f);
            Assert.Equal(health, victim.Health);

            // Aimed at a target: held where it stood, or following it when tracked.
            victim.transform.position = new Vector3(5f, 1f, 10f);
            // This aims at the victim's current point with a duration of -1. The laser keeps
            // running and damaging through the steps below.
            laser.Activate(laser.transform, victim.transform, -1f, false);
            EngineHost.Run(0.1f);
            Assert.True(victim.Health < health);
            // Untracked, the aim stays on the old point at x = 5. With nothing hit, the line runs
            // on past it, so its end has x above 5.
            victim.transform.position = new Vector3(-5f, 1f, 10f);
            EngineHost.Step();
            Assert.True(line.GetPosition(1).x > 5f);
            // Once tracking is switched on, the end follows the victim to about x = -5.
            Set(laser, "m_TrackTarget", true);
            EngineHost.Step();
            Assert.InRange(line.GetPosition(1).x, -5.5f, -4.5f);
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(true, 5f)]
        [InlineData(false, 100f)]
        public void LaserStopsAtTheFirstSurfaceOrReachesAHundredUnits(bool wall, float end)
        {
            var root = Root();
            var laser = MakeLaser(root, 50, autostart: true);
            var victim = Body(root, "Victim", new Vector3(0f, 1f, 10f), FightData(100, 0, 0f));
            if (wall)
            {
                // The wall is centred at z = 5.5 and 1 unit thick, so its near face at z = 5 is
                // where the line must stop.
                Add<BoxCollider>(Level.Make("Wall", root.transform, new Vector3(0f, 1f, 5.5f)), ("size", new Vector3(4f, 4f, 1f)));
            }
            else
            {
                // With no wall, the victim is moved aside to x = 5, so the line reaches its full
                // 100 units along z from z = 0.
                victim.gameObject.transform.position = new Vector3(5f, 1f, 10f);
            }
            root.SetActive(true);

            // Started without a duration, it stays on.
            EngineHost.Run(3f);

            var line = laser.GetComponent<LineRenderer>();
            Assert.True(line.enabled);
            Assert.Equal(end, line.GetPosition(1).z, 3);
            // In both cases the victim is never on the line, so its health stays at 100.
            Assert.Equal(100, victim.Health);
            AssertNoExceptions();
        }
    }
}
