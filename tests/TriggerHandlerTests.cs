/*
 * Tests TriggerHandler and the older handlers against Trigger zones built from serialized fields.
 * Manager builds one action manager from the event type it answers to, its action type and the
 * action, so a handler's list reads as a table of what should run. Each test fires its zone by
 * player contact or by CallTriggerActionRemote, then checks the targets: lamps switched on, audio,
 * animator state, a platform moved over time, swapped materials and textures, a remote zone
 * triggered, and which managers run for each event and lock state.
 */
using System.Collections.Generic;
using System.Linq;
using FPS.Triggers;
using QUARILOR.TriggerSystem;
using UnityEngine;
using Xunit;
using static Example.Level;

namespace Tests
{
    public class TriggerHandlerTests : EngineTest
    {
        /// <summary>
        /// Sets m_TriggerAction (the event type the manager answers to), m_ActionType and the named
        /// action field, then applies any extra fields such as the lock override.
        /// </summary>
        static TriggerHandlerActionManager Manager(string on, string actionType, string actionField, TriggerHandlerAction action,
            params (string field, object value)[] fields)
            => Data(Data(new TriggerHandlerActionManager(), ("m_TriggerAction", Asset<TriggerActionType>(on)),
                ("m_ActionType", Asset<TriggerHandlerActionType>(actionType)), (actionField, action)), fields);

        /// <summary>
        /// A SetActiveAction over a single target; with no m_SetActive given, the tests expect it
        /// to switch the target on.
        /// </summary>
        static SetActiveAction SetActive(GameObject target) => Set(new SetActiveAction(), "m_GameObjectList", new List<GameObject> { target });

        /// <summary>
        /// Creates a named child whose MeshRenderer has the given material as its only shared
        /// material; wall and screen both start on stone, so the tests can check that stone itself
        /// stays unchanged.
        /// </summary>
        static MeshRenderer Renderer(Transform root, string name, Material material)
        {
            var renderer = Add<MeshRenderer>(Make(name, root));
            renderer.sharedMaterials = new[] { material };
            return renderer;
        }

        [Fact]
        public void HandlerRunsEveryActionOfTheEventsType()
        {
            var root = Root();
            var zone = TriggerTests.Zone(root.transform, Vector3.zero, ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            var remote = TriggerTests.Zone(root.transform, new Vector3(20f, 0f, 0f));
            var lamp = Make("Lamp", root.transform);
            lamp.SetActive(false);
            var source = Add<AudioSource>(Make("Speaker", root.transform), ("m_PlayOnAwake", false), ("m_Clip", AudioClip.Create("Hum", 5f)));
            var animator = Add<Animator>(Make("Door", root.transform));
            var platform = Make("Platform", root.transform, new Vector3(0f, 0f, 5f));
            var stone = new Material { name = "Stone" };
            MeshRenderer wall = Renderer(root.transform, "Wall", stone), screen = Renderer(root.transform, "Screen", stone);
            var glow = new Material { name = "Glow" };
            var picture = new Texture();
            // The None manager has a null action and must run without throwing. The last manager
            // answers Reset, so the Trigger event must leave on the lamp that this manager would
            // hide.
            Add<TriggerHandler>(zone.gameObject, ("m_ActionList", new List<TriggerHandlerActionManager>
            {
                Manager("Trigger", "None", "m_SetActiveAction", null),
                Manager("Trigger", "SetActive", "m_SetActiveAction", SetActive(lamp)),
                Manager("Trigger", "PlayAudio", "m_PlayAudioAction", Data(new TriggerHandlerPlayAudioAction(), ("m_AudioSource", source))),
                Manager("Trigger", "Animation", "m_AnimationAction", Data(new AnimationAction(), ("m_Animator", animator), ("m_StateName", "Open"), ("m_Speed", 2f))),
                Manager("Trigger", "Transform", "m_TransformAction", Data(new TransformAction(), ("m_Transform", platform.transform),
                    ("m_Translation", new Vector3(0f, 2f, 0f)))),
                Manager("Trigger", "MaterialAction", "m_MaterialAction", Data(new MaterialAction(), ("m_MeshRendererList", new List<MeshRenderer> { wall }),
                    ("m_MaterialActionType", Asset<MaterialActionType>("SetMaterial")), ("m_NewMaterial", glow))),
                Manager("Trigger", "MaterialAction", "m_MaterialAction", Data(new MaterialAction(), ("m_MeshRendererList", new List<MeshRenderer> { screen }),
                    ("m_MaterialActionType", Asset<MaterialActionType>("SetTexture")), ("m_NewTexture", picture))),
                Manager("Trigger", "RemoteTrigger", "m_RemoteTrigger", Data(new RemoteTriggerAction(), ("m_Trigger", remote),
                    ("m_TriggerAction", TriggerTests.Action("Trigger")))),
                Manager("Reset", "SetActive", "m_SetActiveAction", Set(SetActive(lamp), "m_SetActive", false)),
            }));
            root.SetActive(true);
            EngineHost.Step();
            // Looked up after the first step; its PositionReachedEvent is counted to tell when the
            // platform arrives.
            var mover = platform.GetComponent<TransformActionMover>();
            int arrivals = 0;
            mover.PositionReachedEvent += () => arrivals++;

            // A Player-tagged collider at the origin sits inside the zone, so the next step raises
            // the enter actions' Trigger event.
            var player = new GameObject("Player") { tag = "Player" };
            player.AddComponent<SphereCollider>();
            EngineHost.Step();
            EngineHost.Run(1f);

            Assert.True(lamp.activeSelf);
            Assert.True(source.isPlaying);
            Assert.Equal(("Open", 2f), (animator.currentStateName, animator.speed));
            // One second in, the platform is about halfway up its 2-unit translation and has not
            // yet arrived.
            Assert.Equal(1f, platform.transform.position.y, 1);
            Assert.Equal(0, arrivals);
            // The wall gets a material named Glow, but not the glow instance itself.
            Assert.Equal("Glow", wall.sharedMaterial.name);
            Assert.NotSame(glow, wall.sharedMaterial);
            Assert.Same(picture, screen.sharedMaterial.GetTexture("_MainTex"));
            // The texture goes onto the screen's material, while the stone material both renderers
            // started with keeps no texture.
            Assert.Null(stone.GetTexture("_MainTex"));
            Assert.True(remote.IsTriggered);
            EngineHost.Run(1.2f);
            // After 2.2 s in all, the platform stands exactly at its start plus (0, 2, 0), and its
            // arrival has been reported once.
            Assert.True(platform.transform.position == new Vector3(0f, 2f, 5f));
            Assert.Equal(1, arrivals);
            AssertNoExceptions();
        }

        /// <summary>
        /// Managers a (Trigger), b (Reset), c (Lock), d (Unlock), e (Trigger, only while locked) and
        /// f (Toggle): which run for an action from a state.
        /// </summary>
        [Theory]
        [InlineData("Toggle", false, false, "a")]
        [InlineData("Toggle", true, false, "b")]
        [InlineData("ToggleLocked", false, false, "c")]
        [InlineData("ToggleLocked", false, true, "d")]
        [InlineData("Trigger", false, true, "e")]
        [InlineData("Lock", false, true, "c")]
        public void ToggleIsTurnedIntoItsResultAndTheLockCheckChoosesTheManagers(string type, bool triggered, bool locked, string run)
        {
            var root = Root();
            var zone = TriggerTests.Zone(root.transform, Vector3.zero, ("m_IsTriggered", triggered), ("m_IsLocked", locked));
            var names = new[] { "a", "b", "c", "d", "e", "f" };
            var targets = names.Select(n => Make(n, root.transform)).ToList();
            targets.ForEach(t => t.SetActive(false));
            // Manager f answers Toggle, yet no row expects it, because Toggle is turned into
            // Trigger or Reset, and ToggleLocked into Lock or Unlock, before managers are matched.
            // On the locked Trigger row only e runs, because a is skipped while the zone is locked
            // and e overrides the check to run only then. Lock on an already locked zone still
            // runs c.
            Add<TriggerHandler>(zone.gameObject, ("m_ActionList", new List<TriggerHandlerActionManager>
            {
                Manager("Trigger", "SetActive", "m_SetActiveAction", SetActive(targets[0])),
                Manager("Reset", "SetActive", "m_SetActiveAction", SetActive(targets[1])),
                Manager("Lock", "SetActive", "m_SetActiveAction", SetActive(targets[2])),
                Manager("Unlock", "SetActive", "m_SetActiveAction", SetActive(targets[3])),
                Manager("Trigger", "SetActive", "m_SetActiveAction", SetActive(targets[4]), ("m_OverrideLockedCheck", true), ("m_IsTriggerLocked", true)),
                Manager("Toggle", "SetActive", "m_SetActiveAction", SetActive(targets[5])),
            }));
            root.SetActive(true);
            EngineHost.Step();

            zone.CallTriggerActionRemote(TriggerTests.Action(type));

            // Concatenates the names of the active targets in list order, so "a" means only the
            // first target was switched on.
            Assert.Equal(run, string.Concat(targets.Where(t => t.activeSelf).Select(t => t.name)));
            AssertNoExceptions();
        }

        /// <summary>A trigger or reset event (on a locked zone for the WhenLocked switches) that the handler ignores.</summary>
        [Theory]
        [InlineData("m_IgnoreOnTrigger", "Trigger", false)]
        [InlineData("m_IgnoreOnReset", "Reset", false)]
        [InlineData("m_IgnoreOnTriggerWhenLocked", "Trigger", true)]
        [InlineData("m_IgnoreOnResetWhenLocked", "Reset", true)]
        public void OlderHandlerRunsNothingForAnIgnoredKindOfEvent(string option, string type, bool locked)
        {
            var root = Root();
            // A Reset only has an effect on a triggered zone, and a locked zone still raises
            // Trigger and Reset events. So in every row the event happens, and only the ignore
            // option can keep the count at zero.
            var zone = TriggerTests.Zone(root.transform, Vector3.zero, ("m_IsTriggered", type == "Reset"), ("m_IsLocked", locked));
            var handler = Add<TriggerHandlerEvenOlder>(zone.gameObject);
            Set(handler.m_TriggerHandlerOptions, option, true);
            root.SetActive(true);
            int fired = 0;
            handler.TriggerEvent += () => fired++;

            zone.CallTriggerActionRemote(TriggerTests.Action(type));

            Assert.Equal(0, fired);
        }

        /// <summary>Counts the runs of the old handler.</summary>
        class CountingHandler : FPS.TriggersNew.TriggerHandlerOLD
        {
            /// <summary>
            /// Counts OnTriggerEvent calls instead of running any action.
            /// </summary>
            public int m_Runs;
            protected override void OnTriggerEvent() => m_Runs++;
        }

        [Fact]
        public void OlderHandlersRunAfterTheirDelayAndMaterialHandlerSwapsTextures()
        {
            LoadLevel();
            var root = Root();
            var zone = TriggerTests.Zone(root.transform, new Vector3(10f, 0.9f, 0f), ("m_OnEnterActions", TriggerTests.Actions("Trigger")));
            var stone = new Material { name = "Stone" };
            var screen = Renderer(root.transform, "Screen", stone);
            var picture = new Texture();
            // The action's own renderer list is empty, yet the test expects the texture on the
            // handler's m_Renderers, the screen.
            var handler = Add<TriggerMaterialHandler>(zone.gameObject, ("m_Trigger", zone), ("m_Renderers", new List<Renderer> { screen }),
                ("m_Actions", new List<TriggerMaterialHandlerAction>
                {
                    new TriggerMaterialHandlerAction { m_Renderers = new List<Renderer>(), m_SwapTexture = true, m_NewTexture = picture },
                }));
            handler.m_TriggerHandlerOptions.m_Delay = 0.5f;
            var old = Add<CountingHandler>(zone.gameObject, ("m_Trigger", zone));
            // Both handlers wait 0.5 s after the trigger before running.
            Set(Get(old, "m_TriggerHandlerOptions"), "m_Delay", 0.5f);
            root.SetActive(true);
            int fired = 0;
            handler.TriggerEvent += () => fired++;

            MoveTo(zone.transform.position);
            // At 0.4 s neither handler has run and the screen has no texture; 0.2 s more passes
            // the 0.5 s delay, and each runs once.
            EngineHost.Run(0.4f);
            Assert.Equal((0, 0), (fired, old.m_Runs));
            Assert.Null(screen.sharedMaterial.GetTexture("_MainTex"));
            EngineHost.Run(0.2f);

            Assert.Equal((1, 1), (fired, old.m_Runs));
            Assert.Same(picture, screen.sharedMaterial.GetTexture("_MainTex"));
            Assert.Null(stone.GetTexture("_MainTex"));
            AssertNoExceptions();
        }
    }
}
