using Example;
using FPS;
using FPS.Triggers;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldTests : EngineTest
    {
        static readonly Vector3 Start = new Vector3(10f, 0f, 0f);

        readonly GameObject m_Root;

        public WorldTests()
        {
            m_Root = new GameObject("Level");
            m_Root.SetActive(false);
        }

        [Theory]
        [InlineData(false, 100f)]
        [InlineData(true, 200f)]
        public void RecreationChamberRestoresWhileInsideAndLocksWhenFull(bool overcharge, float full)
        {
            var rig = new PlayerRig(m_Root.transform, Start, PlayerRig.Data(100, 100));
            var zone = TriggerTests.Zone(m_Root.transform, Vector3.up, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            Level.Add<RecreationChamber>(zone.gameObject, ("m_Trigger", zone), ("m_HealthValue", 40f), ("m_OverchargeHealth", overcharge),
                ("m_RestoreArmor", true), ("m_ArmorValue", 40f), ("m_OverchargeArmor", overcharge));
            m_Root.SetActive(true);
            EngineHost.Step();
            rig.FightLogic.Health = 50f;
            rig.FightLogic.Armor = 60f;
            EngineHost.Run(0.5f);
            Assert.Equal((50f, 60f), (rig.FightLogic.Health, rig.FightLogic.Armor));

            rig.MoveTo(Vector3.zero);
            EngineHost.Run(0.5f);
            Assert.Equal(70.8f, rig.FightLogic.Health, 1);
            Assert.Equal(80.8f, rig.FightLogic.Armor, 1);
            Assert.False(zone.IsLocked);
            EngineHost.Run(5f);
            Assert.Equal((full, full), (rig.FightLogic.Health, rig.FightLogic.Armor));
            Assert.True(zone.IsLocked);
            rig.FightLogic.Health = 90f;
            EngineHost.Step();

            Assert.False(zone.IsLocked);
            AssertNoExceptions();
        }

        [Fact]
        public void TeleporterTriggerMovesThePlayerToTheTargetAndTakesHalfItsHealth()
        {
            var rig = new PlayerRig(m_Root.transform, Start, PlayerRig.Data(100, 0));
            var pad = TriggerTests.Zone(m_Root.transform, Vector3.up, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            var target = Level.Make("Target", m_Root.transform, new Vector3(30f, 0f, 30f));
            target.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            Level.Add<Teleporter>(pad.gameObject, ("m_Trigger", pad), ("m_TriggerHandler", Level.Add<TriggerHandlerEvenOlder>(pad.gameObject)),
                ("m_Target", target.transform), ("m_TargetPositionOffset", Vector3.up));
            m_Root.SetActive(true);
            EngineHost.Step();
            rig.FightLogic.Health = 80f;

            rig.MoveTo(Vector3.zero);

            Assert.True(rig.Character.transform.position == new Vector3(30f, 1f, 30f));
            Assert.Equal(90f, rig.Character.transform.eulerAngles.y, 3);
            Assert.Equal(40f, rig.FightLogic.Health);
            EngineHost.Run(0.5f);
            Assert.Equal(40f, rig.FightLogic.Health);
            AssertNoExceptions();
        }

        [Fact]
        public void TeleportHandlerHoldsThePlayerAtItsTargetWhileTriggered()
        {
            var rig = new PlayerRig(m_Root.transform, Start, PlayerRig.Data(100, 0));
            var zone = TriggerTests.Zone(m_Root.transform, Vector3.up, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            var target = Level.Make("Target", m_Root.transform, new Vector3(-20f, 1f, 0f));
            Level.Add<TriggerTeleportHandler>(zone.gameObject, ("m_Trigger", zone), ("m_Target", target.transform));
            m_Root.SetActive(true);

            rig.MoveTo(Vector3.zero);
            EngineHost.Step();
            Assert.True(rig.Character.transform.position == target.transform.position);
            rig.MoveTo(Start);
            Assert.True(rig.Character.transform.position == target.transform.position);
            zone.CallTriggerActionRemote(TriggerTests.Action("Reset"));
            rig.MoveTo(Start);

            Assert.True(rig.Character.transform.position == Start + Vector3.up);
            AssertNoExceptions();
        }
    }
}
