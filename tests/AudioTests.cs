/*
 * Tests the audio components. AudioClipCollectionManager gathers the scene's clip collections and
 * plays their items by key. AudioClipCollection fills in missing sources and mixer groups.
 * AudioController starts a track from an asset database, and AudioTools plays a clip on a
 * temporary object. Each test builds its objects under Root(), activates the root so the
 * components set themselves up, and ends with AssertNoExceptions. AudioDatabase is public because
 * the asset tests also use it, to look clips up through AssetsManager.
 */
using System.Collections.Generic;
using System.Linq;
using FPS.Audio;
using FPS.Character;
using QUARILOR.AssetsManager;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using static Example.Level;

namespace Tests
{
    /// <summary>E6: the audio controller, clip collections and their manager, one-shot clips.</summary>
    public class AudioTests : EngineTest
    {
        /// <summary>
        /// The constructor sets the key, the clip list and the source. The single clip and the loop
        /// flag are written to their fields afterwards.
        /// </summary>
        static AudioClipCollectionItem Item(string key, AudioClip clip = null, List<AudioClip> clips = null, bool loop = false, AudioSource source = null)
            => Data(new AudioClipCollectionItem(key, clips ?? new List<AudioClip>(), source), ("m_AudioClip", clip), ("m_Loop", loop));

        /// <summary>An asset database with one audio collection of (key, clip) items.</summary>
        public static AssetDatabase AudioDatabase(string collectionKey, params (string key, AudioClip clip)[] items)
            => Asset<AssetDatabase>("Database", ("m_CollectionList", new List<AssetCollection>
            {
                Data(new AssetCollection(), ("m_Key", collectionKey), ("m_AssetType", Asset<AssetCollectionAssetType>(AssetCollectionAssetType.TYPESTR_AUDIO_CLIP)),
                    ("m_AudioClipList", items.Select(i => Data(new AssetCollectionAudioClip(), ("m_Key", i.key), ("m_AudioClip", i.clip))).ToList())),
            }));

        [Fact]
        public void ManagerPlaysStopsAndPlayNewsItemsByCollectionAndItemKey()
        {
            var jump = AudioClip.Create("jump", 1f);
            var pains = new List<AudioClip> { AudioClip.Create("pain1", 1f), AudioClip.Create("pain2", 1f), AudioClip.Create("pain3", 1f) };
            var theme = AudioClip.Create("theme", 60f);
            var root = Root();
            var managerSource = root.AddComponent<AudioSource>();
            var player = Child(root, "Player");
            var source = player.AddComponent<AudioSource>();
            // Jump is a single looping clip, while pain has a list of three clips and no single
            // clip.
            var collection = Add<AudioClipCollection>(player, ("m_Key", "player"), ("m_AudioSource", source),
                ("m_ItemList", new List<AudioClipCollectionItem> { Item("jump", jump, loop: true), Item("pain", clips: pains) }));
            // This second collection has no items and shares the same source. It shows that the
            // manager picks up every collection and keeps them in order.
            Add<AudioClipCollection>(Child(root, "Other"), ("m_Key", "other"), ("m_AudioSource", source));
            // Collection data assets feed PlayNew, which plays on the manager's own source instead
            // of a collection's source.
            var data = Asset<AudioClipCollectionData>("Music", ("m_Key", "music"));
            data.m_ItemList.Add(Item("theme", theme));
            data.m_ItemList.Add(Item("pain", clips: pains));
            var manager = Add<AudioClipCollectionManager>(root, ("m_AudioSource", managerSource), ("m_CollectionDataList", new List<AudioClipCollectionData> { data }));
            root.SetActive(true);

            // The manager found both collections in the scene, in the order they were added.
            Assert.Equal(new[] { "player", "other" }, manager.m_CollectionList.Select(c => c.Key));
            manager.Play("player", "jump");
            Assert.True(source.isPlaying && source.loop);
            Assert.Same(jump, source.clip);
            manager.Stop("player", "jump");
            Assert.False(source.isPlaying);

            // An item with a clip list plays one of those clips and does not loop.
            manager.Play("player", "pain");
            Assert.Contains(source.clip, pains);
            Assert.True(source.isPlaying && !source.loop);
            manager.StopAll();
            Assert.False(source.isPlaying);

            // Unknown item keys and unknown collection keys do nothing. No sound plays, and the
            // final check shows no exception is thrown.
            manager.Play("player", "nothing");
            manager.Play("nothing", "jump");
            Assert.False(source.isPlaying);

            // PlayNew takes the item from the data assets and plays it on managerSource. For pain,
            // it picks one of the listed clips.
            manager.PlayNew("music", "theme");
            Assert.Same(theme, managerSource.clip);
            Assert.True(managerSource.isPlaying);
            manager.PlayNew("music", "pain");
            Assert.Contains(managerSource.clip, pains);
            AssertNoExceptions();
        }

        [Fact]
        public void CollectionsFillMissingSourcesAndGroupsAndSkipDuplicateKeys()
        {
            // There are two mixer groups: one for the collection, and one already set on
            // ownSource.
            var group = new AudioMixerGroup();
            var ownGroup = new AudioMixerGroup();
            var root = Root();
            var source = root.AddComponent<AudioSource>();
            var ownSource = Child(root, "Own").AddComponent<AudioSource>();
            ownSource.outputAudioMixerGroup = ownGroup;
            var first = Item("step", AudioClip.Create("first", 1f));
            // Two items share the key step, and the third brings its own source.
            var collection = Add<AudioClipCollection>(root, ("m_AudioSource", source), ("m_AudioMixerGroup", group),
                ("m_ItemList", new List<AudioClipCollectionItem> { first, Item("step", AudioClip.Create("second", 1f)), Item("own", source: ownSource) }));
            var character = Add<FPSCharacterAudioClipCollection>(Child(root, "Character"), ("m_AudioSource", source));
            root.SetActive(true);

            // The first item had no source, so it gets the collection's source, and that source
            // gets the collection's group.
            Assert.Same(source, first.AudioSource);
            Assert.Same(group, source.outputAudioMixerGroup);
            // An item that has its own source keeps it, and that source keeps its own group.
            Assert.Same(ownSource, collection.GetItem("own").AudioSource);
            Assert.Same(ownGroup, ownSource.outputAudioMixerGroup);
            // On a duplicate key the first item stays, and the second is dropped with a warning.
            Assert.Same(first, collection.GetItem("step"));
            Assert.Contains((LogType.Warning, "AudioClipCollectionItem already in dict step"), EngineHost.Log);

            // FPSCharacterAudioClipCollection answers each of these ten keys with an item of the
            // same Key, even though none were added here.
            var keys = new[] { "footsteps", "jump", "land", "land_pain", "water_in", "water_out", "water_down", "water_up", "swimming", "diving" };
            Assert.All(keys, key => Assert.Equal(key, character.GetItem(key)?.Key));
            AssertNoExceptions();
        }

        [Fact]
        public void AudioControllerPlaysItsStartTrackFromTheMusicCollection()
        {
            var theme = AudioClip.Create("Theme", 60f);
            var root = Root();
            var source = root.AddComponent<AudioSource>();
            // Turned off so that playback can only come from AudioController.
            source.playOnAwake = false;
            // The start track is named in lower case while the database item is THEME. The checks
            // show that the match ignores case and passes over Other.
            Add<AudioController>(root, ("m_AudioSource", source), ("m_StartTrack", "theme"),
                ("m_MusicDatabase", AudioDatabase("Music", ("Other", AudioClip.Create("Other", 1f)), ("THEME", theme))));
            root.SetActive(true);
            EngineHost.Step();

            Assert.Same(theme, source.clip);
            Assert.True(source.isPlaying);
            AssertNoExceptions();
        }

        [Fact]
        public void PlayAudioClipPlaysOnATemporaryObjectRemovedAfterTheClip()
        {
            var clip = AudioClip.Create("Boom", 0.5f);

            // The clip lasts 0.5 s, and it plays on a new object at the given position.
            AudioTools.PlayAudioClip(clip, new Vector3(1f, 2f, 3f));
            var source = Object.FindObjectOfType<AudioSource>();
            Assert.Same(clip, source.clip);
            Assert.Equal(new Vector3(1f, 2f, 3f), source.transform.position);
            Assert.True(source.isPlaying);

            // The temporary object, named after the clip, still exists at 0.4 s and is gone by 0.6
            // s, once the clip has ended.
            EngineHost.Run(0.4f);
            Assert.NotNull(GameObject.Find("Boom"));
            EngineHost.Run(0.2f);
            Assert.Null(GameObject.Find("Boom"));
            // A null clip creates no audio source at all.
            AudioTools.PlayAudioClip(null);
            Assert.Null(Object.FindObjectOfType<AudioSource>());
            AssertNoExceptions();
        }
    }
}
