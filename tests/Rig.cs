using System.Collections.Generic;
using FPS;
using QUARILOR.InputSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Level;

namespace Tests
{
    /// <summary>
    /// The smallest constructions of the controllers the interface tests need, built under an
    /// inactive root as the engine loads a scene. The player rig's driving components (character,
    /// physics, animations, player) are there with their references but switched off, so they wake
    /// and answer as singletons without moving anything; the whole rig runs in the level.
    /// </summary>
    public static class Rig
    {
        /// <summary>An inactive root to build under; activate it once every field is set.</summary>
        public static GameObject Root(string name = "Scene")
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        public static FightLogicData FightData(int health = 100, int armor = 100)
        {
            var data = new FightLogicData();
            Set(data, "m_HealthStart", health);
            Set(data, "m_HealthMax", 200);
            Set(data, "m_ArmorStart", armor);
            Set(data, "m_ArmorMax", 200);
            return data;
        }

        /// <summary>An InputController that reads the named actions of the project's input settings.</summary>
        public static InputController Input(GameObject root, params InputActionType[] types)
        {
            var actions = new List<InputAction>();
            foreach (var type in types) actions.Add(Asset<InputAction>(type.ToString(), ("m_InputActionType", type)));
            return Add<InputController>(Child(root, "InputController"), ("m_InputActionList", actions));
        }

        /// <summary>The player rig: character, physics, animations, camera (running) and player with its fight logic.</summary>
        public static FPSPlayerController Player(GameObject root, FightLogicData data = null)
        {
            var character = Child(root, "Character");
            var unityController = character.AddComponent<CharacterController>();
            var cameraObject = Child(character, "Camera");
            var camera = cameraObject.AddComponent<Camera>();
            var weaponCamera = Child(cameraObject, "WeaponCamera").AddComponent<Camera>();
            var physics = Add<FPSCharacterPhysics>(character);
            var animations = Add<FPSCharacterAnimations>(character);
            var characterController = Add<FPSCharacterController>(character, ("m_CharacterController", unityController),
                ("m_Physics", physics), ("m_Animations", animations), ("m_Camera", camera),
                ("m_WeaponRoot", Child(cameraObject, "WeaponRoot").transform), ("m_WeaponRootAnimated", Child(cameraObject, "WeaponRootAnimated").transform));
            cameraObject.AddComponent<SphereCollider>();
            cameraObject.AddComponent<Rigidbody>();
            camera.gameObject.AddComponent<PixelBoy>();
            weaponCamera.gameObject.AddComponent<PixelBoy>();
            Add<FPSCameraController>(cameraObject, ("m_Camera", camera), ("m_WeaponCamera", weaponCamera),
                ("m_CFXBlendUnderwater", cameraObject.AddComponent<Colorful.Blend>()), ("m_CFXBlendHit", cameraObject.AddComponent<Colorful.Blend>()),
                ("m_CFXBlendPickup", cameraObject.AddComponent<Colorful.Blend>()));

            var body = Child(character, "Player");
            var fightLogic = Add<FightLogic>(body, ("m_Data", data ?? FightData()));
            var drowning = body.AddComponent<DamageDealer>();
            var player = Add<FPSPlayerController>(body, ("m_FightLogic", fightLogic), ("m_DamageDealerDrowning", drowning),
                ("m_Collider", body.AddComponent<CapsuleCollider>()), ("m_ItemInventory", body.AddComponent<ItemInventory>()));
            Add<FPSPlayerControllerUI>(Child(root, "PlayerUI"), ("m_Canvas", Child(root, "PlayerCanvas")));

            foreach (Behaviour b in new Behaviour[] { characterController, physics, animations, player }) b.enabled = false;
            return player;
        }

        /// <summary>
        /// GameController with its settings, the scene manager its buttons load through and the
        /// game state handler that listens for state changes (the camera controller stops listening
        /// while paused).
        /// </summary>
        public static GameController Game(GameObject root)
        {
            Child(root, "SceneManager").AddComponent<FPSSceneManager>();
            Child(root, "GameState").AddComponent<FPS.Events.GameStateEventHandler>();
            return Add<GameController>(Child(root, "GameController"), ("m_GameSettings", Asset<GameSettingsSO>("GameSettings")));
        }

        public static Text Text(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

        /// <summary>A panel: a canvas group faded by UICanvasFader, shown and hidden by id through UIEventHandler.</summary>
        public static UICanvasFader Panel(GameObject parent, string id)
        {
            var panel = Child(parent, id);
            panel.AddComponent<CanvasGroup>();
            var fader = panel.AddComponent<UICanvasFader>();
            Add<FPS.FPSUI.UIEventHandler>(panel, ("m_ID", id));
            return fader;
        }

        /// <summary>UIController with its message, tutorial, game log and the pause, dead and end panels.</summary>
        public static UIController UI(GameObject root)
        {
            var canvas = Child(root, "Canvas");
            var message = Text(canvas, "Message");
            var messageFader = message.gameObject.AddComponent<UITextFader>();
            var tutorial = Child(canvas, "Tutorial");
            tutorial.AddComponent<CanvasGroup>();
            var gameLog = Add<GameLogUI>(Child(canvas, "GameLog"), ("m_Text", Text(canvas, "GameLogText")));
            Child(root, "EventSystem").AddComponent<EventSystem>();
            var panels = new[] { Child(canvas, "PauseUI"), Child(canvas, "DeadUI"), Child(canvas, "EndUI") };
            foreach (var panel in panels) panel.SetActive(false);
            return Add<UIController>(Child(root, "UIController"), ("m_Canvas", canvas),
                ("m_TextMessage", message), ("m_MessageTextFader", messageFader),
                ("m_TutorialFader", tutorial.AddComponent<UICanvasFader>()), ("m_TutorialText", Text(tutorial, "TutorialText")),
                ("m_GameLogLabel", Text(canvas, "GameLogLabel")), ("m_GameLogDebugLabel", Text(canvas, "GameLogDebugLabel")),
                ("m_GameLogUI", gameLog),
                ("m_PauseUI", panels[0]), ("m_DeadUI", panels[1]), ("m_EndUI", panels[2]));
        }
    
        /// <summary>
        /// FPSControllers with every controller it names (besides those built above) and the frame
        /// rate settings; the weapon controller holds the given slots and pools.
        /// </summary>
        public static WeaponController Controllers(GameObject root, WeaponType startingWeapon, List<WeaponSlot> slots, List<AmmoPool> pools)
        {
            var weaponController = Add<WeaponController>(Child(root, "WeaponController"), ("m_StartingWeapon", startingWeapon),
                ("m_WeaponSlotList", slots), ("m_AmmoPoolList", pools));
            var audio = Child(root, "AudioController");
            Add<FPS.Audio.AudioController>(audio, ("m_AudioSource", audio.AddComponent<AudioSource>()),
                ("m_MusicDatabase", Asset<QUARILOR.AssetsManager.AssetDatabase>("Music", ("m_CollectionList", new List<QUARILOR.AssetsManager.AssetCollection>()))));
            Child(root, "MapController").AddComponent<MapController>();
            Child(root, "VFXController").AddComponent<VFXController>();
            Child(root, "EnemyController").AddComponent<EnemyController>();
            Add<FPSControllers>(Child(root, "Controllers"), ("m_FPSSettings", Asset<FPSSettings>("FPSSettings")));
            return weaponController;
        }
    }
}
