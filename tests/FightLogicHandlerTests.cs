/*
 * Checks that a FightLogicHandler runs its list of actions when its fight logic, or that fight
 * logic's hitbox, takes damage or dies. The helpers build each list entry from an action asset of
 * a given type and an optional data object, all set by private field name. Handler wires one
 * handler to a body and uses the same source for both the event and the data. Tests attack the
 * body or its hitbox and count spawned copies or inspect the objects the actions touched.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using FPS;
using FPS._FightLogic.Handler;
using QUARILOR.Pooling;
using UnityEngine;
using Xunit;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>C7: FightLogicHandler and its actions, picked by the action asset's name.</summary>
    public class FightLogicHandlerTests : EngineTest
    {
        /// <summary>One entry of the handler's list: the action asset (named as the inspector names it) and its data.</summary>
        static FightLogicHandlerActionManager Action<TAction>(string name, string dataField = null, object data = null) where TAction : FightLogicHandlerAction
        {
            // Without a data field, the entry carries only its action asset. The data-less actions
            // in the last test rely on this.
            var manager = Level.Data(new FightLogicHandlerActionManager(), ("m_Action", Level.Asset<TAction>(name)));
            return dataField == null ? manager : Set(manager, dataField, data);
        }

        /// <summary>
        /// Builds an entry that sets the given objects active or inactive.
        /// </summary>
        static FightLogicHandlerActionManager SetActive(bool value, params GameObject[] targets)
            => Action<SetActiveAction>("SetActive", "m_SetActiveActionData",
                Level.Data(new SetActiveActionData(), ("m_TargetList", targets.ToList()), ("m_Value", value)));

        /// <summary>
        /// An empty pool key means the prefab is instantiated directly, and a lifetime of 1 removes
        /// the copy after a second. A non-empty key spawns from that pool instead.
        /// </summary>
        static PrefabType PrefabType(GameObject prefab, string poolKey = "", float lifetime = 0f)
            => Level.Data(new PrefabType(), ("m_GameObject", prefab), ("m_PrefabPoolKey", poolKey), ("m_Lifetime", lifetime));

        /// <summary>
        /// Builds an entry that spawns every prefab entry at the transform's position plus the
        /// offset.
        /// </summary>
        static FightLogicHandlerActionManager Instantiate(Transform at, Vector3 offset, params PrefabType[] prefabs)
            => Action<InstantiateAction>("Instantiate", "m_InstantiateAction",
                Level.Data(new InstantiateActionData(), ("m_Transform", at), ("m_PositionOffset", offset), ("m_Prefabs", prefabs.ToList())));

        /// <summary>
        /// The hitbox is always the body's own hitbox, found among its children.
        /// </summary>
        static FightLogicHandler Handler(GameObject go, FightLogicEventType eventType, FightLogicHandlerDataSource source, FightLogic fightLogic,
            params FightLogicHandlerActionManager[] actions)
        {
            return Add<FightLogicHandler>(go,
                ("m_EventType", eventType),
                ("m_EventSource", source),
                ("m_DataSource", source),
                ("m_FightLogic", fightLogic),
                ("m_Hitbox", HitboxOf(fightLogic)),
                ("m_ActionList", actions.ToList()));
        }

        [Fact]
        public void OnDeathHandlerHidesPlaysSpawnsAndDropsPieces()
        {
            var root = Root();
            // The body sits at z 5, which the spawn positions below add to.
            var body = Body(root, "Barrel", new Vector3(0f, 0f, 5f), FightData(10, 0, 0f));
            var model = Level.Child(body.gameObject, "Model");
            // The piece sits at world y 1, the height the fall check at the end compares against.
            var piece = Level.Child(body.gameObject, "Piece", new Vector3(0f, 1f, 0f));
            Add<MeshCollider>(piece);
            var source = Add<AudioSource>(body.gameObject);
            var smoke = Level.Prefab("Smoke");
            var debris = Level.Prefab("Debris");
            PoolManager.CreatePool(new PoolData("debris", debris, 2));

            var audio = new PlayAudioActionData();
            Set(audio, "m_AudioSource", source);
            Set(audio, "m_AudioClip", AudioClip.Create("burst", 1f));
            var rigidbody = new AddRigidbodyActionData();
            Set(rigidbody, "m_TargetList", new List<GameObject> { piece });
            Handler(body.gameObject, FightLogicEventType.OnDeath, FightLogicHandlerDataSource.This, body,
                SetActive(false, model),
                Action<PlayAudioAction>("PlayAudio", "m_PlayAudioActionData", audio),
                Instantiate(body.gameObject.transform, new Vector3(0f, 2f, 0f), PrefabType(smoke, lifetime: 1f), PrefabType(smoke, "debris")),
                Action<AddRigidbodyAction>("AddRigidbody", "m_RigidbodyAction", rigidbody));
            root.SetActive(true);
            EngineHost.Step();

            // The first 5 leaves 5 health, so no death yet and the model stays visible.
            FightLogicHelper.Attack(body, Damage(5));
            Assert.True(model.activeSelf);
            FightLogicHelper.Attack(body, Damage(5));

            Assert.False(model.activeSelf);
            Assert.Equal("burst", source.clip.name);
            Assert.True(source.isPlaying);
            var smokeCopy = GameObject.Find("Smoke(Clone)");
            // The body at (0, 0, 5) plus the offset (0, 2, 0) gives (0, 2, 5).
            Assert.Equal(new Vector3(0f, 2f, 5f), smokeCopy.transform.position);
            var debrisCopy = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Single(go => go.name.StartsWith("Debris"));
            Assert.Equal(new Vector3(0f, 2f, 5f), debrisCopy.transform.position);
            // Adding a rigidbody makes the piece's mesh collider convex, detaches the piece from
            // its parent, turns on gravity and gives it an upward speed of 1.
            Assert.True(piece.GetComponent<MeshCollider>().convex);
            Assert.Null(piece.transform.parent);
            var body2 = piece.GetComponent<Rigidbody>();
            Assert.True(body2.useGravity);
            Assert.Equal(1f, body2.velocity.y, 3);

            // 1.1 seconds is past the smoke's lifetime of 1. The pooled debris has no lifetime and
            // stays, and the piece has fallen below y 1.
            EngineHost.Run(1.1f);
            Assert.Null(GameObject.Find("Smoke(Clone)"));
            Assert.True(debrisCopy.activeInHierarchy);
            Assert.True(piece.transform.position.y < 1f);
            AssertNoExceptions();
        }

        /// <summary>
        /// The cases work out as follows. Every hit spawns, so 2 copies. The body crosses its
        /// threshold of 80 only on the second hit, and the hitbox crosses 35 only at 30, so 1 copy
        /// each. With spawn-once on, only the first hit spawns. The third hit always adds one more
        /// copy, whether because it falls below the threshold or because re-enabling the handler
        /// cleared spawn-once.
        /// </summary>
        [Theory]
        [InlineData(FightLogicHandlerDataSource.This, false, 0, 2, false)]
        [InlineData(FightLogicHandlerDataSource.This, true, 80, 1, false)]
        [InlineData(FightLogicHandlerDataSource.Hitbox, false, 0, 2, false)]
        [InlineData(FightLogicHandlerDataSource.Hitbox, true, 35, 1, false)]
        [InlineData(FightLogicHandlerDataSource.This, false, 0, 1, true)]
        public void OnDamageHandlerRunsOnEveryHitOrAtOrBelowAHealthThresholdAndSpawnsOnceUntilReenabled(FightLogicHandlerDataSource source,
            bool useThreshold, int threshold, int runs, bool spawnOnce)
        {
            var root = Root();
            // The body has 100 health and its hitbox half of it.
            var body = Body(root, "Body", Vector3.zero, FightData(100, 0, 0f), ("m_HealthRatio", 0.5f));
            var mark = Level.Prefab("Mark");
            var spawn = Instantiate(body.gameObject.transform, Vector3.zero, PrefabType(mark));
            // Spawn-once lives on the instantiate data inside the entry, not on the handler.
            Set(Level.Get(spawn, "m_InstantiateAction"), "m_SpawnOnce", spawnOnce);
            var handler = Handler(body.gameObject, FightLogicEventType.OnDamageTaken, source, body, spawn);
            Set(handler, "m_UseHealthTreshold", useThreshold);
            Set(handler, "m_HealthTreshold", threshold);
            root.SetActive(true);
            EngineHost.Step();

            // Two hits of 10: the body goes to 90 then 80, its hitbox to 40 then 30.
            FightLogicHelper.Attack(HitboxOf(body), Damage(10));
            FightLogicHelper.Attack(HitboxOf(body), Damage(10));

            Assert.Equal(runs, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Mark(Clone)"));
            // Disabling and then re-enabling the handler is the reset that the test name calls
            // re-enabling.
            handler.enabled = false;
            handler.enabled = true;
            FightLogicHelper.Attack(HitboxOf(body), Damage(10));
            Assert.Equal(runs + 1, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Mark(Clone)"));
            AssertNoExceptions();
        }

        [Theory]
        [InlineData(FightLogicHandlerDataSource.This, 0)]
        [InlineData(FightLogicHandlerDataSource.Hitbox, 1)]
        public void OnDeathHandlerRunsOnTheDeathOfItsSource(FightLogicHandlerDataSource source, int runsOnHitboxDeath)
        {
            // The first hit of 60 kills only the hitbox, at 50 health, and leaves the body at 40.
            // The second hit kills the body. Either way, the handler runs exactly once in total.
            var root = Root();
            var body = Body(root, "Body", Vector3.zero, FightData(100, 0, 0f), ("m_HealthRatio", 0.5f));
            var mark = Level.Prefab("Mark");
            Handler(body.gameObject, FightLogicEventType.OnDeath, source, body,
                Instantiate(body.gameObject.transform, Vector3.zero, PrefabType(mark)));
            root.SetActive(true);
            EngineHost.Step();

            FightLogicHelper.Attack(HitboxOf(body), Damage(60));
            Assert.Equal(runsOnHitboxDeath, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Mark(Clone)"));
            FightLogicHelper.Attack(HitboxOf(body), Damage(60));
            Assert.Equal(1, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Mark(Clone)"));
            AssertNoExceptions();
        }

        [Fact]
        public void ActionsRunInListOrderAndDataOnlyActionsAcceptTheirData()
        {
            var root = Root();
            var body = Body(root, "Body", Vector3.zero, FightData(100, 0, 0f));
            var target = Level.Child(body.gameObject, "Target");
            // SetActive true runs first and SetActive false runs last. In between come entries
            // with no data, an asset of a known type under an unknown name, and an entry with no
            // action at all. The target ending inactive with no exceptions shows that the middle
            // entries neither stop the list nor reorder it.
            Handler(body.gameObject, FightLogicEventType.OnDamageTaken, FightLogicHandlerDataSource.This, body,
                SetActive(true, target),
                Action<AnimationAction>("Animation"),
                Action<MaterialAction>("Material"),
                Action<TriggerAction>("Trigger"),
                Action<SetActiveAction>("Unknown"),
                new FightLogicHandlerActionManager(),
                SetActive(false, target));
            // There is no Step before the attack, so the handler works from activation alone.
            root.SetActive(true);

            FightLogicHelper.Attack(body, Damage(10));

            Assert.False(target.activeSelf);
            AssertNoExceptions();
        }
    }
}
