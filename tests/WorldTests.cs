using Example;
using FPS;
using FPS.Events;
using FPS.Triggers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldTests : PlayerRigTest
    {
        [Theory]
        [InlineData(false, 100f)]
        [InlineData(true, 200f)]
        public void RecreationChamberRestoresWhileInsideAndLocksWhenFull(bool overcharge, float full)
        {
            var zone = TriggerTests.Zone(m_Root.transform, Vector3.up, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            Level.Add<RecreationChamber>(zone.gameObject, ("m_Trigger", zone), ("m_HealthValue", 40f), ("m_OverchargeHealth", overcharge),
                ("m_RestoreArmor", true), ("m_ArmorValue", 40f), ("m_OverchargeArmor", overcharge));
            Activate();
            m_Rig.FightLogic.Health = 50f;
            m_Rig.FightLogic.Armor = 60f;
            EngineHost.Run(0.5f);
            Assert.Equal((50f, 60f), (m_Rig.FightLogic.Health, m_Rig.FightLogic.Armor));

            m_Rig.MoveTo(Vector3.zero);
            EngineHost.Run(0.5f);
            Assert.Equal(70.8f, m_Rig.FightLogic.Health, 1);
            Assert.Equal(80.8f, m_Rig.FightLogic.Armor, 1);
            Assert.False(zone.IsLocked);
            EngineHost.Run(5f);
            Assert.Equal((full, full), (m_Rig.FightLogic.Health, m_Rig.FightLogic.Armor));
            Assert.True(zone.IsLocked);
            m_Rig.FightLogic.Health = 90f;
            EngineHost.Step();

            Assert.False(zone.IsLocked);
            AssertNoExceptions();
        }

        [Fact]
        public void TeleporterTriggerMovesThePlayerToTheTargetAndTakesHalfItsHealth()
        {
            var pad = TriggerTests.Zone(m_Root.transform, Vector3.up, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            var target = Level.Make("Target", m_Root.transform, new Vector3(30f, 0f, 30f));
            target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Level.Add<Teleporter>(pad.gameObject, ("m_Trigger", pad), ("m_TriggerHandler", Level.Add<TriggerHandlerEvenOlder>(pad.gameObject)),
                ("m_Target", target.transform), ("m_TargetPositionOffset", Vector3.up));
            Activate();
            m_Rig.FightLogic.Health = 80f;
            m_Rig.FightLogic.Armor = 0f;

            m_Rig.MoveTo(Vector3.zero);

            Assert.True(m_Rig.Character.transform.position == new Vector3(30f, 1f, 30f));
            Assert.Equal(90f, m_Rig.Character.transform.eulerAngles.y, 3);
            Assert.Equal(40f, m_Rig.FightLogic.Health);
            EngineHost.Run(0.5f);
            Assert.Equal(40f, m_Rig.FightLogic.Health);
            AssertNoExceptions();
        }

        [Fact]
        public void TeleportHandlerHoldsThePlayerAtItsTargetWhileTriggered()
        {
            var zone = TriggerTests.Zone(m_Root.transform, Vector3.up, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            var target = Level.Make("Target", m_Root.transform, new Vector3(-20f, 1f, 0f));
            Level.Add<TriggerTeleportHandler>(zone.gameObject, ("m_Trigger", zone), ("m_Target", target.transform));
            Activate();

            m_Rig.MoveTo(Vector3.zero);
            EngineHost.Step();
            Assert.True(m_Rig.Character.transform.position == target.transform.position);
            m_Rig.MoveTo(Start);
            Assert.True(m_Rig.Character.transform.position == target.transform.position);
            zone.CallTriggerActionRemote(TriggerTests.Action("Reset"));
            m_Rig.MoveTo(Start);

            Assert.True(m_Rig.Character.transform.position == Start + Vector3.up);
            AssertNoExceptions();
        }

        [Fact]
        public void SecretUnlocksOnceAndMapEndPausesAndShowsTheEndPanelOnce()
        {
            var secret = TriggerTests.Zone(m_Root.transform, Vector3.up, ("m_OnEnterActions", TriggerTests.Actions("Trigger")),
                ("m_OnExitActions", TriggerTests.Actions("Reset")));
            Level.Add<SecretArea>(secret.gameObject, ("m_Trigger", secret));
            var hidden = TriggerTests.Zone(m_Root.transform, new Vector3(-20f, 1f, 0f));
            Level.Add<SecretArea>(hidden.gameObject, ("m_Trigger", hidden));
            var end = TriggerTests.Zone(m_Root.transform, new Vector3(0f, 1f, 10f), ("m_OnEnterActions", TriggerTests.Actions("Toggle")));
            Level.Add<MapEnd>(end.gameObject, ("m_Trigger", end));
            int ends = 0;
            void Count() => ends++;
            EventManager.GameEvents.EndMapEvent += Count;
            try
            {
                Activate();
                Assert.Equal(0, m_Rig.Map.SecretsEnd);

                m_Rig.MoveTo(Vector3.zero);
                Assert.Equal("Secret area discovered", m_Rig.Message.text);
                m_Rig.MoveTo(Start);
                m_Rig.MoveTo(Vector3.zero);
                Assert.Equal(50, m_Rig.Map.SecretsEnd);
                m_Rig.MoveTo(new Vector3(0f, 0f, 10f));
                Assert.True(GameController.Instance.m_GamePaused);
                Assert.Equal((false, true), (m_Rig.PauseUI.activeSelf, m_Rig.EndUI.activeSelf));
                m_Rig.MoveTo(Start);
                m_Rig.MoveTo(new Vector3(0f, 0f, 10f));

                Assert.Equal(1, ends);
                Assert.Equal((false, true), (m_Rig.PauseUI.activeSelf, m_Rig.EndUI.activeSelf));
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
        [InlineData(5, 8, 62)]
        public void MapPercentagesAreFloored(int found, int total, int percent)
        {
            var map = m_Rig.Map;
            (map.m_SecretsUnlocked, map.m_SecretsTotal, map.m_Kills, map.m_EnemiesTotal, map.m_ItemsCollected, map.m_ItemsTotal) =
                (found, total, found, total, found, total);

            Assert.Equal((percent, percent, percent), (map.SecretsEnd, map.KillsEnd, map.ItemsEnd));
        }
    }
}
