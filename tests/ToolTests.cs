/*
 * Exercises Timer through a start, a restart with a new wait, reuse of the last wait and a stop.
 * It then checks two level-editing helpers against fixed positions and names.
 */
using System.Collections.Generic;
using O3DWB;
using QUARILOR;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>E9 Timer; E12 the level-editing helpers.</summary>
    public class ToolTests : EngineTest
    {
        [Fact]
        public void TimerCallsBackOnceAfterTheWaitReusingTheLastAndStopCancels()
        {
            var parent = new GameObject("Timers").transform;
            Timer timer = Timer.CreateTimer("Spawn", 1f, parent);
            int done = 0;
            timer.TimerDoneCallbackEvent += () => done++;
            Assert.Same(parent, timer.transform.parent);
            Assert.Equal("Spawn", timer.gameObject.name);

            timer.StartTimer();
            EngineHost.Run(0.9f);
            Assert.Equal((0, Timer.TimerState.Running), (done, timer.State));
            EngineHost.Run(2f);
            Assert.Equal((1, Timer.TimerState.Done), (done, timer.State));

            timer.StartTimer(0.5f);
            EngineHost.Run(0.6f);
            // With no argument the timer reuses the last wait of 0.5 s, so 0.6 s is enough for a
            // third callback; with the original 1 s it would not be.
            timer.StartTimer();
            EngineHost.Run(0.6f);
            Assert.Equal(3, done);

            timer.StartTimer();
            timer.StopTimer();
            EngineHost.Run(1f);
            Assert.Equal((3, Timer.TimerState.Done), (done, timer.State));

            Timer unheard = Timer.CreateTimer(0.5f);
            unheard.StartTimer();
            EngineHost.Run(1f);
            Assert.Equal(Timer.TimerState.Done, unheard.State);
            AssertNoExceptions();
        }

        [Fact]
        public void SnapMovesTheRootSoThePivotLandsOnTheDestination()
        {
            var root = new GameObject("Wall");
            root.transform.position = new Vector3(1f, 2f, 3f);

            // The pivot sits 2 below the root, so landing it on (10, 5, 0) puts the root at (10,
            // 7, 0).
            ObjectHierarchySnap.Snap(root, new Vector3(1f, 0f, 3f), new Vector3(10f, 5f, 0f));

            Assert.Equal(new Vector3(10f, 7f, 0f), root.transform.position);
        }

        [Theory]
        [InlineData("Box", "Box")]
        [InlineData("Lamp", "Lamp2")]
        public void GenerateUniqueNameAddsTheFirstFreeNumber(string desired, string expected)
        {
            // "Box" itself is free, since only Box0 exists, so it comes back unchanged; Lamp,
            // Lamp0 and Lamp1 are taken, so Lamp2 is the first free name.
            var existing = new List<string> { "Box0", "Crate", "Lamp", "Lamp0", "Lamp1" };

            Assert.Equal(expected, UniqueEntityNameGenerator.GenerateUniqueName(desired, existing));
        }
    }
}
