/*
 * Tests level features built on the trigger system: a chamber that restores health and armor, two
 * kinds of teleport, the secret area and map end, and the map's percentage figures. Most tests
 * call Zone, add the component under test to the zone's object while its root is still inactive,
 * then activate the root, so Unity does not start those components before their fields are set.
 * The player is then moved into the zone with MoveTo, and the test reads the effects after running
 * the engine.
 */
using FPS;
using FPS.Events;
using FPS.Triggers;
using QUARILOR.TriggerSystem;
using UnityEngine;
using Xunit;
using static Example.Level;

namespace Tests
{
    public class WorldTests : EngineTest
    {
        /// <summary>A free spot to the player's right, past the secret area.</summary>
        static readonly Vector3 Spot = new Vector3(10f, 0.9f, 0f);

        /// <summary>The level without its enemy, and an inactive root at the spot with a zone triggered on entry.</summary>
        static Trigger Zone(out GameObject root)
        {
            LoadLevel();
            root = Root("Zone");
            // The zone's on-enter actions hold one "Trigger" action, so entering it is what sets
            // off the handler each test adds.
            return TriggerTests.Zone(root.transform, Spot, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
        }

        [Theory]
        [InlineData(false, 100f)]
        [InlineData(true, 200f)]
        public void RecreationChamberRestoresWhileInsideAndLocksWhenFull(bool overcharge, float full)
        {
            var zone = Zone(out var root);
            // Health and armor get the same value of 40 and the same overcharge flag, so both
            // should climb in step to the same cap.
            Add<RecreationChamber>(zone.gameObject, ("m_Trigger", zone), ("m_HealthValue", 40f), ("m_OverchargeHealth", overcharge),
                ("m_RestoreArmor", true), ("m_ArmorValue", 40f), ("m_OverchargeArmor", overcharge));
            root.SetActive(true);
            var fightLogic = PlayerFightLogic;
            fightLogic.Health = 50f;
            fightLogic.Armor = 60f;
            // The player has not entered yet, so after half a second nothing has been restored.
            EngineHost.Run(0.5f);
            Assert.Equal((50f, 60f), (fightLogic.Health, fightLogic.Armor));

            MoveTo(Spot);
            EngineHost.Run(0.5f);
            // Both values rise by the same 20.8 in half a second: 50 to 70.8 and 60 to 80.8.
            Assert.Equal(70.8f, fightLogic.Health, 1);
            Assert.Equal(80.8f, fightLogic.Armor, 1);
            Assert.False(zone.IsLocked);
            EngineHost.Run(5f);
            // The cap is 100 without overcharge and 200 with it, per the theory's data. Once both
            // values reach it, the zone locks.
            Assert.Equal((full, full), (fightLogic.Health, fightLogic.Armor));
            Assert.True(zone.IsLocked);
            // Dropping health below the cap unlocks the zone again within a single step.
            fightLogic.Health = 90f;
            EngineHost.Step();

            Assert.False(zone.IsLocked);
            AssertNoExceptions();
        }

        [Fact]
        public void TeleporterTriggerMovesThePlayerToTheTargetAndTakesHalfItsHealth()
        {
            var pad = Zone(out var root);
            // The target is turned 90 degrees about the vertical axis, and the teleporter adds an
            // offset of one unit up. The player should therefore land at (15, 1, 15) and face a
            // yaw of 90.
            var target = Child(root, "Target", new Vector3(15f, 0f, 15f));
            target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            var teleporter = Add<Teleporter>(pad.gameObject, ("m_Trigger", pad), ("m_TriggerHandler", Add<TriggerHandlerEvenOlder>(pad.gameObject)),
                ("m_Target", target.transform), ("m_TargetPositionOffset", Vector3.up));
            // Enabled, it is not locked: a handler that ignores a locked trigger still runs.
            teleporter.m_TriggerHandler.m_TriggerHandlerOptions.m_IgnoreOnTriggerWhenLocked = true;
            teleporter.SetEnabled(true);
            root.SetActive(true);
            var player = FPSCharacterController.Instance.transform;
            PlayerFightLogic.Health = 80f;

            MoveTo(Spot);

            // The move is immediate, and health is halved from 80 to 40.
            Assert.True(player.position == new Vector3(15f, 1f, 15f));
            Assert.Equal(90f, player.eulerAngles.y, 3);
            Assert.Equal(40f, PlayerFightLogic.Health);
            // Half a second later it is still 40, so the health is taken once per teleport and not
            // again while the player stands at the target.
            EngineHost.Run(0.5f);
            Assert.Equal(40f, PlayerFightLogic.Health);
            AssertNoExceptions();
        }

        [Fact]
        public void TeleportHandlerHoldsThePlayerAtItsTargetWhileTriggeredAfterItsWarmup()
        {
            var zone = Zone(out var root);
            var target = Child(root, "Target", new Vector3(-15f, 0.9f, 10f));
            Add<TriggerTeleportHandler>(zone.gameObject, ("m_Trigger", zone), ("m_Target", target.transform));
            root.SetActive(true);
            var player = FPSCharacterController.Instance.transform;

            MoveTo(Spot);
            // At 0.9 s the player is still at the spot; at 1.1 s the player is at the target. The
            // warmup therefore ends somewhere in between.
            EngineHost.Run(0.9f);
            Assert.True(player.position == Spot);
            EngineHost.Run(0.2f);
            Assert.True(player.position == target.transform.position);
            // While the zone stays triggered, moving the player away is undone and the player is
            // held at the target.
            MoveTo(PlayerStart);
            Assert.True(player.position == target.transform.position);
            // The remote "Reset" action releases the hold, so the next move sticks.
            zone.CallTriggerActionRemote(TriggerTests.Action("Reset"));
            MoveTo(PlayerStart);

            Assert.True(player.position == PlayerStart);
            AssertNoExceptions();
        }

        /// <summary>
        /// The level's secret area and map end, made to trigger again on re-entry (the secret reset
        /// on leaving, the map end toggled on entering): each still counts once.
        /// </summary>
        [Fact]
        public void SecretUnlocksOnceAndMapEndPausesAndShowsTheEndPanelWithTheMapFiguresOnce()
        {
            LoadLevel();
            // A reset on exit lets the secret trigger again on re-entry, and a toggle on entry
            // lets the map end do the same. The asserts below check that each is still counted
            // only once.
            Set(GameObject.Find("SecretArea").GetComponent<Trigger>(), "m_OnExitActions", TriggerTests.Actions("Reset"));
            Set(GameObject.Find("MapEnd").GetComponent<Trigger>(), "m_OnEnterActions", TriggerTests.Actions("Toggle"));
            var map = MapController.Instance;
            var ui = UIController.Instance;
            GameObject pauseUI = (GameObject)Get(ui, "m_PauseUI"), endUI = (GameObject)Get(ui, "m_EndUI");
            int ends = 0;
            void Count() => ends++;
            // The handler is removed in the finally block so the static event does not keep this
            // test's counter after the test ends.
            EventManager.GameEvents.EndMapEvent += Count;
            try
            {
                Assert.Equal(0, map.SecretsEnd);
                EngineHost.Run(1f);
                Assert.Equal("\n1 health pickups / value : 100\n1 armor pickups / value : 25", Get(map, "m_MapInfo"));

                MoveTo(SecretAreaPosition);
                Assert.Equal("Secret area discovered", ui.m_TextMessage.text);
                MoveTo(PlayerStart);
                MoveTo(SecretAreaPosition);
                // Although the player entered the secret area twice, the figure reads 100, not
                // more.
                Assert.Equal(100, map.SecretsEnd);
                MoveTo(MapEndPosition);
                Assert.True(GameController.Instance.m_GamePaused);
                Assert.Equal((false, true), (pauseUI.activeSelf, endUI.activeSelf));
                Assert.Equal("100%\n100%\n0%", endUI.transform.Find("MapInfo").GetComponent<UnityEngine.UI.Text>().text);
                MoveTo(PlayerStart);
                MoveTo(MapEndPosition);

                // The map end was entered twice but raised the end event only once, and the end
                // panel stays up.
                Assert.Equal(1, ends);
                Assert.Equal((false, true), (pauseUI.activeSelf, endUI.activeSelf));
                AssertNoExceptions();
            }
            finally
            {
                EventManager.GameEvents.EndMapEvent -= Count;
            }
        }

        /// <summary>Found of total (secrets, kills, items): the floored percentage, 100 with nothing to count.</summary>
        [Theory]
        [InlineData(0, 0, 100)]
        [InlineData(3, 7, 42)]
        public void MapPercentagesAreFloored(int found, int total, int percent)
        {
            // A bare MapController on a new root, with no level loaded, so only the fields set
            // below count.
            var map = Root("Map").AddComponent<MapController>();
            (map.m_SecretsUnlocked, map.m_SecretsTotal, map.m_Kills, map.m_EnemiesTotal, map.m_ItemsCollected, map.m_ItemsTotal) =
                (found, total, found, total, found, total);

            // Worked example: 3 of 7 is 42.86 percent, floored to 42. 0 of 0 gives 100.
            Assert.Equal((percent, percent, percent), (map.SecretsEnd, map.KillsEnd, map.ItemsEnd));
        }
    }
}
