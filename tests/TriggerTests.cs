/*
 * Tests the Trigger zone through agent contacts and remote calls. Zone builds a 2 m box at a
 * position with serialized fields, and Agent makes a tagged sphere collider parked at Outside.
 * MoveTo moves an agent and steps the engine, so entering or leaving registers. Recorded
 * subscribes to TriggerActionEvent and logs each event's type and the state after it into
 * m_Events, which the tests compare with the expected sequence.
 */
using System.Collections.Generic;
using Example;
using FPS;
using FPS.Triggers;
using QUARILOR.TriggerSystem;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Tests
{
    public class TriggerTests : EngineTest
    {
        /// <summary>
        /// Ten units along x, well clear of a 2 m box at the origin, so agents start outside the
        /// zones built there.
        /// </summary>
        static readonly Vector3 Outside = new Vector3(10f, 0f, 0f);

        readonly List<(string type, bool triggered, bool locked)> m_Events = new List<(string, bool, bool)>();

        /// <summary>
        /// Sets the action type from the named asset and sets m_Delay; with 0 the action takes
        /// effect within the remote call.
        /// </summary>
        public static TriggerAction Action(string type, float delay = 0f)
            => Level.Data(new TriggerAction { ActionType = Level.Asset<TriggerActionType>(type) }, ("m_Delay", delay));

        public static List<TriggerAction> Actions(params string[] types) => new List<string>(types).ConvertAll(t => Action(t));

        /// <summary>A zone (a 2 m box) at the position, with the given serialized fields.</summary>
        public static Trigger Zone(Transform root, Vector3 position, params (string field, object value)[] fields)
        {
            var zone = Level.Make("Zone", root, position);
            Level.Add<BoxCollider>(zone, ("size", new Vector3(2f, 2f, 2f)));
            return Level.Add<Trigger>(zone, fields);
        }

        Trigger Recorded(Trigger trigger)
        {
            trigger.TriggerActionEvent += e => m_Events.Add((e.TriggerActionType.TypeStr, e.IsTriggered, e.IsLocked));
            return trigger;
        }

        static GameObject Agent(string tag)
        {
            var agent = new GameObject(tag) { tag = tag };
            agent.transform.position = Outside;
            agent.AddComponent<SphereCollider>();
            return agent;
        }

        static void MoveTo(GameObject agent, Vector3 position)
        {
            agent.transform.position = position;
            // The step lets the contacts at the new position reach the zone before the caller
            // checks it.
            EngineHost.Step();
        }

        [Fact]
        public void ZoneRunsEnterActionsForFirstAgentInAndExitActionsWhenLastLeaves()
        {
            var root = Root();
            // m_CatchAgent parents an agent to the zone while it is inside, as the parent checks
            // below show.
            var zone = Recorded(Zone(root.transform, Vector3.zero, ("m_OnEnterActions", Actions("Trigger")), ("m_OnExitActions", Actions("Reset")),
                ("m_CatchAgent", true)));
            root.SetActive(true);
            GameObject player = Agent("Player"), enemy = Agent("Enemy"), crate = Agent("Untagged");

            MoveTo(crate, Vector3.zero);
            Assert.False(zone.IsAgentInside);
            MoveTo(player, Vector3.zero);
            // A second agent entering an already triggered zone adds no second event, so m_Events
            // ends with exactly one Trigger and one Reset.
            MoveTo(enemy, Vector3.zero);
            Assert.True(zone.IsTriggered);
            Assert.Same(zone.transform, player.transform.parent);
            MoveTo(player, Outside);
            Assert.Null(player.transform.parent);
            // The enemy is still inside, so the player leaving is not the last exit, and the exit
            // actions wait.
            Assert.True(zone.IsAgentInside);
            Assert.True(zone.IsTriggered);
            MoveTo(enemy, Outside);

            Assert.False(zone.IsAgentInside);
            Assert.False(zone.IsTriggered);
            Assert.Equal(new[] { ("Trigger", true, false), ("Reset", false, false) }, m_Events);
            AssertNoExceptions();
        }

        /// <summary>Each action from a state: the state after it, and whether an event was raised.</summary>
        [Theory]
        [InlineData("Trigger", false, false, true, false, true)]
        [InlineData("Trigger", true, false, true, false, false)]
        [InlineData("Trigger", false, true, false, true, true)]
        [InlineData("Reset", true, false, false, false, true)]
        [InlineData("Reset", false, false, false, false, false)]
        [InlineData("Reset", true, true, true, true, true)]
        [InlineData("Toggle", true, false, false, false, true)]
        [InlineData("Toggle", false, true, false, true, true)]
        [InlineData("Lock", false, false, false, true, true)]
        [InlineData("Unlock", true, true, true, false, true)]
        [InlineData("ToggleLocked", false, true, false, false, true)]
        public void ActionChangesStateAsWrittenAndRaisesTheStateAfterIt(string type, bool triggered, bool locked,
            bool triggeredAfter, bool lockedAfter, bool raised)
        {
            var root = Root();
            var zone = Recorded(Zone(root.transform, Vector3.zero, ("m_IsTriggered", triggered), ("m_IsLocked", locked)));
            root.SetActive(true);

            // Trigger on a locked zone, and Reset on a locked triggered one, leave the flags as
            // they were but still raise an event. Trigger on a triggered zone and Reset on an
            // untriggered one raise nothing. A raised event carries the type sent, Toggle
            // included, with the flags after it: Toggle from triggered and unlocked raises
            // (Toggle, false, false).
            zone.CallTriggerActionRemote(Action(type));

            Assert.Equal((triggeredAfter, lockedAfter), (zone.IsTriggered, zone.IsLocked));
            Assert.Equal(raised ? new[] { (type, triggeredAfter, lockedAfter) } : new (string, bool, bool)[0], m_Events);
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void DelayedActionRunsLaterUnlessLeavingStopsIt(bool stopOnExit, bool triggeredAfterDelay)
        {
            var root = Root();
            // The exit action Unlock leaves the triggered flag alone, so only the delayed Trigger
            // can set it.
            var zone = Zone(root.transform, Vector3.zero, ("m_StopPendingActionsOnExit", stopOnExit),
                ("m_OnEnterActions", new List<TriggerAction> { Action("Trigger", 1f) }), ("m_OnExitActions", Actions("Unlock")));
            root.SetActive(true);
            var player = Agent("Player");

            // The player enters at 0 s and leaves at 0.5 s, halfway through the 1 s delay; the 1 s
            // that follows lets the pending Trigger finish unless leaving cancelled it.
            MoveTo(player, Vector3.zero);
            EngineHost.Run(0.5f);
            Assert.False(zone.IsTriggered);
            MoveTo(player, Outside);
            EngineHost.Run(1f);

            Assert.Equal(triggeredAfterDelay, zone.IsTriggered);
        }

        /// <summary>A locked zone or one that needs an item keeps enemies out and starts with its obstacle on.</summary>
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(false, true, false)]
        public void EnemiesCountOnlyInAnOpenZoneWhoseObstacleStartsOff(bool locked, bool requiresItem, bool open)
        {
            var root = Root();
            var obstacle = Level.Add<NavMeshObstacle>(Level.Make("Obstacle", root.transform));
            var zone = Zone(root.transform, Vector3.zero, ("m_IsLocked", locked), ("m_RequiresItem", requiresItem),
                ("m_NavMeshObstacle", obstacle), ("m_OnEnterActions", Actions("Unlock")));
            root.SetActive(true);
            EngineHost.Step();

            // Checked after one step, so the zone's start-up has already set the obstacle.
            Assert.Equal(!open, obstacle.enabled);
            MoveTo(Agent("Enemy"), Vector3.zero);
            Assert.Equal(open, zone.IsAgentInside);
            AssertNoExceptions();
        }

        [Fact]
        public void DestroyedAgentDropsOutSoTheLastOneLeavingRunsExitActions()
        {
            var root = Root();
            var zone = Zone(root.transform, Vector3.zero, ("m_OnExitActions", Actions("Trigger")));
            root.SetActive(true);
            GameObject player = Agent("Player"), enemy = Agent("Enemy");
            MoveTo(player, Vector3.zero);
            MoveTo(enemy, Vector3.zero);

            // After 1.1 s the destroyed enemy is gone from the list and the player is the only
            // agent, so its leaving counts as the last exit and runs the exit Trigger.
            Object.Destroy(enemy);
            EngineHost.Run(1.1f);
            Assert.Single((List<GameObject>)Level.Get(zone, "m_AgentsInsideList"));
            MoveTo(player, Outside);

            Assert.True(zone.IsTriggered);
        }

        [Theory]
        [InlineData(TriggerCollider.TriggerColliderType.All, true, false)]
        [InlineData(TriggerCollider.TriggerColliderType.OnEnter, true, true)]
        [InlineData(TriggerCollider.TriggerColliderType.OnExit, false, true)]
        public void TriggerColliderForwardsItsContactsByType(TriggerCollider.TriggerColliderType type, bool triggeredInside, bool triggeredAfter)
        {
            var root = Root();
            // The zone sits at (30, 0, 0) and is given no collider of its own; contacts reach it
            // only through the part's TriggerCollider at the origin.
            var zone = Level.Add<Trigger>(Level.Make("Zone", root.transform, Outside * 3f),
                ("m_OnEnterActions", Actions("Trigger")), ("m_OnExitActions", Actions("Toggle")));
            var part = Level.Make("Part", root.transform);
            Level.Add<BoxCollider>(part);
            Level.Add<TriggerCollider>(part, ("m_Trigger", zone), ("m_CollisionType", type));
            root.SetActive(true);
            var player = Agent("Player");

            // All forwards both contacts: entering triggers, and the Toggle on leaving turns it
            // back off. OnEnter forwards only the enter, so the zone stays triggered. OnExit
            // forwards only the exit, so the Toggle on leaving turns it on.
            MoveTo(player, Vector3.zero);
            Assert.Equal(triggeredInside, zone.IsTriggered);
            MoveTo(player, Outside);
            Assert.Equal(triggeredAfter, zone.IsTriggered);
            AssertNoExceptions();
        }
    
        [Fact]
        public void ZoneNeedingAnItemAsksForItUntilThePlayerHoldsItThenUnlocks()
        {
            LoadLevel();
            var root = Root();
            // The two zones are 20 units apart, so moving the player into one leaves the other.
            Vector3 doorPosition = new Vector3(10f, 0.9f, 5f), gatePosition = new Vector3(-10f, 0.9f, 5f);
            var door = Zone(root.transform, doorPosition, ("m_IsLocked", true), ("m_RequiresItem", true), ("m_Item", Level.Key),
                ("m_OnEnterActions", Actions("Trigger")));
            var gate = Zone(root.transform, gatePosition, ("m_IsLocked", true), ("m_OnEnterActions", Actions("Trigger")));
            root.SetActive(true);
            var message = UIController.Instance.m_TextMessage;

            // The plain locked gate shows Locked. The door needing the key shows Key required and
            // stays locked until the player has been to the pickup.
            MoveTo(gatePosition);
            Assert.Equal("Locked", message.text);
            MoveTo(doorPosition);
            Assert.Equal("Key required", message.text);
            Assert.True(door.IsLocked);
            MoveTo(Level.ItemPickupPosition);
            MoveTo(doorPosition);

            Assert.False(door.IsLocked);
            Assert.True(door.IsTriggered);
            // The gate was entered only while locked and is never unlocked, so it stays
            // untriggered.
            Assert.False(gate.IsTriggered);
            AssertNoExceptions();
        }

        [Fact]
        public void InteractWithThePlayerInsideStopsPendingActionsAndRunsThePressActions()
        {
            LoadLevel();
            var root = Root();
            var position = new Vector3(10f, 0.9f, 5f);
            var zone = Zone(root.transform, position, ("m_OnEnterActions", new List<TriggerAction> { Action("Lock", 1f) }),
                ("m_OnPressActions", Actions("Trigger")));
            root.SetActive(true);

            // Pressing outside the zone does nothing.
            Press("Interact");
            Assert.False(zone.IsTriggered);
            MoveTo(position);
            // The press inside cancels the pending 1 s Lock and runs the Trigger press action;
            // after the full second the zone is still unlocked.
            Press("Interact");
            EngineHost.Run(1f);

            Assert.True(zone.IsTriggered);
            Assert.False(zone.IsLocked);
            AssertNoExceptions();
        }
    }
}
