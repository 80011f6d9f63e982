/*
 * Creates the level's settings assets, input actions, audio mixer data and two asset databases,
 * then builds a "Controllers" root object whose children carry the game's controller components,
 * each handed those assets. MakeControllerAssets fills the static fields that BuildControllers
 * reads. MakeGameDatabase must also run before BuildControllers, since the AssetsManager list
 * takes s_GameDatabase as it stands at that moment. MakeGameDatabase in turn reads s_EffectPools,
 * EnemyType and s_EnemyPrefab, so those must be set first. Controller() parents under
 * s_Controllers, so BuildControllers has to run before any other part calls it.
 */
using System.Collections.Generic;
using System.Linq;
using FPS;
using FPS.Audio;
using FPS.Log;
using QUARILOR.AssetsManager;
using QUARILOR.InputSystem;
using QUARILOR.TextManager;
using UnityEngine;
using UnityEngine.Audio;

namespace Example
{
    /// <summary>
    /// The controllers FPSControllers finds, with their settings assets, and the asset databases
    /// (the "enemies" collection, the effect pools and the "music" collection).
    /// </summary>
    public static partial class Level
    {
        /// <summary>
        /// This one key names the music collection entry, its clip and the AudioController's start
        /// track, so all three stay in step when it changes.
        /// </summary>
        public const string MUSIC_TRACK = "level_01";

        public static GameSettingsSO GameSettings { get; private set; }

        static FPSSettings s_FPSSettings;
        static List<InputAction> s_InputActions;
        static AudioMixer s_AudioMixer;
        static AudioControllerData s_AudioData;
        static AssetCollectionAssetType s_GameObjectType;
        static AssetCollectionAssetType s_AudioClipType;
        static AssetDatabase s_GameDatabase;
        static AssetDatabase s_MusicDatabase;

        /// <summary>
        /// Parent of every object made through Controller(); it stays null until BuildControllers
        /// runs.
        /// </summary>
        static GameObject s_Controllers;

        #region Assets

        static void MakeControllerAssets()
        {
            GameSettings = Asset<GameSettingsSO>("GameSettings", ("m_Difficulty", GameDifficultyType.Normal));
            s_FPSSettings = Asset<FPSSettings>("FPSSettings", ("m_TargetFrameRate", 50));

            // One action per input button, named like it (InputController reads the input by name).
            s_InputActions = new List<InputAction>();
            // Enum.GetValues yields every declared member, so a new InputActionType member gets an
            // action asset here with no other change; None is skipped.
            foreach (InputActionType type in System.Enum.GetValues(typeof(InputActionType)))
            {
                if (type != InputActionType.None)
                {
                    // Each asset is named by type.ToString() and stores the same enum value, so
                    // the name and the stored type always agree.
                    s_InputActions.Add(Asset<InputAction>(type.ToString(), ("m_InputActionType", type)));
                }
            }

            // This mixer instance goes into AudioControllerData here and also straight into the
            // AudioController in BuildControllers.
            s_AudioMixer = new AudioMixer { name = "Mixer" };
            s_AudioData = Asset<AudioControllerData>("AudioControllerData", ("m_AudioMixer", s_AudioMixer));

            // The two asset-type assets mark what each collection holds: game objects for the game
            // database, audio clips for the music one.
            s_GameObjectType = Asset<AssetCollectionAssetType>(AssetCollectionAssetType.TYPESTR_GAME_OBJECT);
            s_AudioClipType = Asset<AssetCollectionAssetType>(AssetCollectionAssetType.TYPESTR_AUDIO_CLIP);

            // The music database has one collection, keyed "music", with one clip entry keyed by
            // MUSIC_TRACK.
            s_MusicDatabase = Asset<AssetDatabase>("MusicDatabase", ("m_CollectionList", new List<AssetCollection>
            {
                Data(new AssetCollection(), ("m_Key", "music"), ("m_AssetType", s_AudioClipType),
                    ("m_AudioClipList", new List<AssetCollectionAudioClip>
                    {
                        Data(new AssetCollectionAudioClip(), ("m_Key", MUSIC_TRACK), ("m_AudioClip", Clip(MUSIC_TRACK, 180f))),
                    })),
            }));
        }

        /// <summary>
        /// The game's database: the enemy prefabs under "enemies" (keyed by their EnemyTypeSO's
        /// name) and the effect prefabs under "vfx", each with the pool the weapons ask for.
        /// </summary>
        static void MakeGameDatabase()
        {
            // The "vfx" collection gets one entry per s_EffectPools tuple, taking its key, prefab,
            // pool size and lifetime; for example the ("bullet_hole", …, 20, 10f) tuple yields a
            // pool of 20 whose objects get the pool-object script with lifetime 10.
            s_GameDatabase = Asset<AssetDatabase>("GameDatabase", ("m_CollectionList", new List<AssetCollection>
            {
                Data(new AssetCollection(), ("m_Key", "enemies"), ("m_AssetType", s_GameObjectType),
                    ("m_GameObjectList", new List<AssetCollectionGameObject>
                    {
                        Data(new AssetCollectionGameObject(), ("m_Key", EnemyType.name), ("m_GameObject", s_EnemyPrefab)),
                    })),
                Data(new AssetCollection(), ("m_Key", "vfx"), ("m_AssetType", s_GameObjectType),
                    ("m_GameObjectList", s_EffectPools.Select(p => Data(new AssetCollectionGameObject(),
                        ("m_Key", p.key), ("m_GameObject", p.prefab), ("m_CreatePool", true), ("m_PoolSize", p.size),
                        ("m_AddPoolObjectScript", true), ("m_PoolObjectLifetime", p.lifetime))).ToList())),
            }));
        }

        #endregion

        #region Scene

        static GameObject Controller(string name) => Make(name, s_Controllers.transform);

        static void BuildControllers()
        {
            // Made first so that Controller() below has a parent transform.
            s_Controllers = Make("Controllers");

            Add<FPSControllers>(Controller("FPSControllers"), ("m_FPSSettings", s_FPSSettings));

            // GameController and FPSSceneManager share one object.
            var game = Controller("GameController");
            Add<GameController>(game, ("m_GameSettings", GameSettings));
            Add<FPSSceneManager>(game);

            Add<InputController>(Controller("InputController"), ("m_InputActionList", s_InputActions));

            var audio = Controller("AudioController");
            // The looping source made here is the one handed to AudioController as its
            // m_AudioSource.
            var music = Source(audio, loop: true);
            Add<AudioController>(audio, ("m_Data", s_AudioData), ("m_AudioMixer", s_AudioMixer), ("m_AudioSource", music),
                ("m_MusicDatabase", s_MusicDatabase), ("m_StartTrack", MUSIC_TRACK));

            Add<MapController>(Controller("MapController"));
            Add<VFXController>(Controller("VFXController"));
            Add<EnemyController>(Controller("EnemyController"));
            // The music database ends up with two holders: this list and the AudioController
            // above.
            Add<AssetsManager>(Controller("AssetsManager"), ("m_DatabaseList", new List<AssetDatabase> { s_GameDatabase, s_MusicDatabase }));
            Add<TextManagerGS>(Controller("TextManagerGS"));

            // GameLog and its event handler share one object.
            var log = Controller("GameLog");
            Add<GameLog>(log);
            Add<GameLogEventHandler>(log);
        }

        #endregion
    }
}
