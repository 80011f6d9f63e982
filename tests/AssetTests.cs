/*
 * Tests AssetsManager against databases built in code. The helpers fill each asset's serialized
 * fields from pairs of field name and value: an item holds a prefab, a collection typed for game
 * objects holds items, and a database holds collections. The first test checks lookups by
 * collection key and item key across several databases. The second checks the pools that appear
 * once the root is activated, which Pool finds in the scene by name.
 */
using System.Collections.Generic;
using System.Linq;
using QUARILOR.AssetsManager;
using QUARILOR.Pooling;
using UnityEngine;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E7: AssetsManager and its databases, lookups and pools.</summary>
    public class AssetTests : EngineTest
    {
        static AssetCollectionGameObject Item(string key, GameObject prefab, bool createPool = false, int poolSize = 0, bool addPoolObject = true, float lifetime = 0f)
            => Data(new AssetCollectionGameObject(), ("m_Key", key), ("m_GameObject", prefab), ("m_CreatePool", createPool),
                ("m_PoolSize", poolSize), ("m_AddPoolObjectScript", addPoolObject), ("m_PoolObjectLifetime", lifetime));

        static AssetCollection Collection(string key, params AssetCollectionGameObject[] items)
            => Data(new AssetCollection(), ("m_Key", key),
                ("m_AssetType", Asset<AssetCollectionAssetType>(AssetCollectionAssetType.TYPESTR_GAME_OBJECT)), ("m_GameObjectList", items.ToList()));

        static AssetDatabase Database(params AssetCollection[] collections)
            => Asset<AssetDatabase>("Database", ("m_CollectionList", collections.ToList()));

        /// <summary>
        /// Null when no object named "Pool [key]" is in the scene, which lets Assert.Null show that
        /// no pool was made.
        /// </summary>
        static Transform Pool(string key) => GameObject.Find("Pool [" + key + "]")?.transform;

        [Fact]
        public void AssetsManagerAsksItsDatabasesInOrderWithoutCaseAndWarnsWhenNoneHasIt()
        {
            var imp = Prefab("Imp");
            imp.AddComponent<BoxCollider>();
            var otherImp = Prefab("OtherImp");
            var boss = Prefab("Boss");
            var root = Root();
            var clip = AudioClip.Create("Boom", 1f);
            var sounds = AudioTests.AudioDatabase("Sounds", ("Boom", clip));
            // Both game-object databases hold an Enemies collection with an Imp item, so list
            // order decides which prefab comes back.
            var manager = Add<AssetsManager>(root, ("m_DatabaseList", new List<AssetDatabase>
            {
                Database(Collection("Enemies", Item("Imp", imp))),
                Database(Collection("Enemies", Item("Imp", otherImp), Item("Boss", boss))),
                sounds,
            }));
            root.SetActive(true);

            // Keys match without regard to case, and the first database wins. Imp gives imp rather
            // than otherImp, and Boss, which is only in the second database, is still found.
            Assert.True(manager.Get("ENEMIES", "imp", out GameObject found) && found == imp);
            Assert.True(manager.Get("enemies", "Boss", out found) && found == boss);
            // Asking for a component type returns that component from the found prefab. Boss has
            // no BoxCollider, so the same lookup for it fails.
            Assert.True(manager.Get("enemies", "IMP", out BoxCollider collider) && collider == imp.GetComponent<BoxCollider>());
            Assert.False(manager.Get("enemies", "boss", out BoxCollider _));
            // The audio database answers a lookup on its own and also through the manager, with
            // the keys in either case.
            Assert.True(sounds.GetAsset("sounds", "BOOM", out AudioClip foundClip) && foundClip == clip);
            Assert.True(manager.Get("SOUNDS", "boom", out foundClip) && foundClip == clip);

            // A miss sets the out value to null, and the last log entry is a warning that quotes
            // both keys as they were asked.
            Assert.False(manager.Get("enemies", "ghost", out found));
            Assert.Null(found);
            Assert.Equal((LogType.Warning, "AssetManager: Cannot find collection [enemies] or item [ghost]"), EngineHost.Log.Last());
            AssertNoExceptions();
        }

        [Fact]
        public void InitMakesPoolsForCollectionsOrItemsThatAskTheCollectionsSettingsFirst()
        {
            var root = Root();
            // The item asks for five pooled copies without a PoolObject, but the collection
            // settings set below are expected to take its place.
            var enemies = Collection("Enemies", Item("Imp", Prefab("Imp"), poolSize: 5, addPoolObject: false));
            Set(enemies, "m_CreatePools", true);
            Set(enemies, "m_PoolSize", 2);
            Set(enemies, "m_PoolObjectLifetime", 3f);
            var props = Collection("Props", Item("Rocket", Prefab("Rocket"), createPool: true, poolSize: 3, addPoolObject: false), Item("Crate", Prefab("Crate"), poolSize: 4));
            Add<AssetsManager>(root, ("m_DatabaseList", new List<AssetDatabase> { Database(enemies, props) }));
            root.SetActive(true);

            // The collection's settings win over the item's. The pool has two copies, each with a
            // PoolObject of lifetime 3, although the item asked for five copies and no PoolObject.
            Assert.Equal(2, Pool("imp").childCount);
            Assert.All(Enumerable.Range(0, 2), i => Assert.Equal(3f, Pool("imp").GetChild(i).GetComponent<PoolObject>().Lifetime));
            // Props makes no pools itself, so each item decides. Rocket gets three copies with no
            // PoolObject, and Crate, which has no pool flag, gets no pool at all.
            Assert.Equal(3, Pool("rocket").childCount);
            Assert.Null(Pool("rocket").GetChild(0).GetComponent<PoolObject>());
            Assert.Null(Pool("crate"));
            // The pool answers an upper-case key and hands out an active copy.
            Assert.True(PoolManager.GetObject("IMP", Vector3.one, Quaternion.identity, out GameObject copy) && copy.activeSelf);
            AssertNoExceptions();
        }
    }
}
