using System;
using System.Collections.Generic;
using Example;
using FPS;
using FPS.Audio;
using FPS.Log;
using QUARILOR.InputSystem;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>
    /// The least of a scene that the trigger, teleporter, pickup and item scripts reach into: a
    /// floor, the input, character, camera, player (FightLogic, ItemInventory), HUD, screen message,
    /// game log with its pickup lines, the game, map, enemy and weapon (one ammo pool, no weapons)
    /// controllers and FPSControllers; no audio or VFX controller. Built under an inactive root
    /// that the test activates.
    /// </summary>
    public class PlayerRig
    {
        public FPSPlayerController Player;
        public FPSCharacterController Character;
        public UIController UI;
        public MapController Map;
        public WeaponController Weapons;
        public AmmoType Bullets;
        public AmmoPool Ammo;
        public Text Message;
        public Text ItemsText;
        public Text GameLogText;
        public GameObject PauseUI;
        public GameObject EndUI;

        public FightLogic FightLogic => Player.FightLogic;

        public static FightLogicData Data(int health, int armor, int healthOvercharge = 200, int armorOvercharge = 200)
        {
            var data = new FightLogicData();
            Level.Set(data, "m_HealthMax", health);
            Level.Set(data, "m_HealthStart", health);
            Level.Set(data, "m_HealthMaxOvercharge", healthOvercharge);
            Level.Set(data, "m_ArmorMax", armor);
            Level.Set(data, "m_ArmorMaxOvercharge", armorOvercharge);
            return data;
        }

        /// <summary>Puts the player's feet at the position and runs a frame.</summary>
        public void MoveTo(Vector3 position)
        {
            Character.transform.position = position + Vector3.up;
            EngineHost.Step();
        }

        static Text Label(GameObject parent, string name) => Level.Add<Text>(Level.Child(parent, name));

        public PlayerRig(Transform root, Vector3 position, FightLogicData data)
        {
            Level.Add<BoxCollider>(Level.Make("Floor", root, new Vector3(0f, -0.5f, 0f)), ("size", new Vector3(100f, 1f, 100f)));
            Level.Add<InputController>(Level.Make("Input", root));

            int playerLayer = Level.Layer("Player");
            var character = Level.Make("Character", root, position + Vector3.up, playerLayer);
            var camera = Level.Child(character, "Camera", Vector3.up * 0.8f, playerLayer);
            var cam = Level.Add<Camera>(camera);
            Level.Add<SphereCollider>(camera);
            Level.Add<Rigidbody>(camera);
            Level.Add<FPSCameraController>(camera, ("m_Camera", cam), ("m_WeaponCamera", cam),
                ("m_CFXBlendUnderwater", Level.Add<Colorful.Blend>(camera)), ("m_CFXBlendHit", Level.Add<Colorful.Blend>(camera)),
                ("m_CFXBlendPickup", Level.Add<Colorful.Blend>(camera)));
            var weaponRoot = Level.Child(camera, "WeaponRoot");
            var controller = Level.Add<CharacterController>(character);
            Character = Level.Add<FPSCharacterController>(character,
                ("m_Physics", Level.Add<FPSCharacterPhysics>(character)), ("m_Camera", cam), ("m_CharacterController", controller),
                ("m_WeaponRoot", weaponRoot.transform), ("m_WeaponRootAnimated", Level.Child(weaponRoot, "Animated").transform),
                ("m_DefaultSettings", Level.Asset<FPSCharacterSettingsSO>("Default")), ("m_AudioClipCollection", Level.Add<AudioClipCollection>(character)));

            var player = Level.Child(character, "Player", Vector3.zero, playerLayer);
            player.tag = "Player";
            Player = Level.Add<FPSPlayerController>(player, ("m_Collider", Level.Add<CapsuleCollider>(player)),
                ("m_FightLogic", Level.Add<FightLogic>(player, ("m_Data", data))), ("m_DamageDealerDrowning", Level.Add<DamageDealer>(player)),
                ("m_AudioClipCollection", Level.Add<AudioClipCollection>(player)), ("m_ItemInventory", Level.Add<ItemInventory>(player)));

            var hud = Level.Make("PlayerUI", root);
            var hudCanvas = Level.Child(hud, "Canvas");
            ItemsText = Label(hudCanvas, "Items");
            Level.Add<FPSPlayerHUDUI>(hudCanvas, ("m_CrosshairRect", Level.Add<RectTransform>(Level.Child(hudCanvas, "Crosshair"))),
                ("m_HealthText", Label(hudCanvas, "Health")), ("m_HealthImage", Level.Add<Image>(hudCanvas)),
                ("m_ArmorText", Label(hudCanvas, "Armor")), ("m_ArmorImage", Level.Add<Image>(Level.Child(hudCanvas, "ArmorImage"))),
                ("m_WeaponHeat", Level.Add<Image>(Level.Child(hudCanvas, "Heat"))), ("m_ItemsText", ItemsText));
            Level.Add<FPSPlayerControllerUI>(hud, ("m_Canvas", hudCanvas));

            var ui = Level.Make("UI", root);
            var canvas = Level.Child(ui, "Canvas");
            Message = Label(canvas, "Message");
            GameLogText = Label(canvas, "GameLog");
            PauseUI = Level.Child(canvas, "PauseUI");
            EndUI = Level.Child(canvas, "EndUI");
            UI = Level.Add<UIController>(ui, ("m_Canvas", canvas), ("m_TextMessage", Message),
                ("m_MessageTextFader", Level.Add<UITextFader>(Message.gameObject)),
                ("m_GameLogLabel", Label(canvas, "Console")), ("m_GameLogDebugLabel", Label(canvas, "DebugConsole")),
                ("m_GameLogUI", Level.Add<GameLogUI>(GameLogText.gameObject, ("m_Text", GameLogText))),
                ("m_PauseUI", PauseUI), ("m_DeadUI", Level.Child(canvas, "DeadUI")), ("m_EndUI", EndUI));
            PauseUI.SetActive(false);
            EndUI.SetActive(false);

            Bullets = Level.Asset<AmmoType>("Bullets");
            Ammo = Level.Asset<AmmoPool>("Bullets", ("m_AmmoType", Bullets), ("m_AmountMax", 50), ("m_AmountStart", 20));
            Weapons = Level.Add<WeaponController>(Level.Make("Weapons", root), ("m_StartingWeapon", Level.Asset<WeaponType>("None")),
                ("m_AmmoPoolList", new List<AmmoPool> { Ammo }));
            var controllers = Level.Make("Controllers", root);
            Level.Add<GameController>(controllers, ("m_GameSettings", Level.Asset<GameSettingsSO>("GameSettings")));
            Map = Level.Add<MapController>(controllers);
            Level.Add<EnemyController>(controllers);
            Level.Add<GameLog>(controllers);
            Level.Add<GameLogEventHandler>(controllers);
            Level.Add<FPSControllers>(controllers, ("m_FPSSettings", Level.Asset<FPSSettings>("FPSSettings")));
        }
    }

    /// <summary>Base of the tests that run on the rig: the level root, the rig and the pickup helpers.</summary>
    public abstract class PlayerRigTest : EngineTest
    {
        protected static readonly Vector3 Start = new Vector3(10f, 0f, 0f);

        protected readonly GameObject m_Root;
        protected readonly PlayerRig m_Rig;

        protected PlayerRigTest()
        {
            m_Root = new GameObject("Level");
            m_Root.SetActive(false);
            m_Rig = new PlayerRig(m_Root.transform, Start, PlayerRig.Data(100, 100));
        }

        public static T Data<T>(string pickupType, params (string field, object value)[] fields) where T : PickupData
        {
            var data = Level.Asset<T>(pickupType + "Pickup", fields);
            return Level.Set(data, "m_PickupType", Level.Asset<PickupType>(pickupType));
        }

        protected Pickup Place(PickupData data, Vector3 position)
        {
            var go = Level.Make(data.name, m_Root.transform, position + Vector3.up);
            go.AddComponent<BoxCollider>().isTrigger = true;
            return Level.Add<Pickup>(go, ("m_Data", data));
        }

        /// <summary>Activates the level and runs its first frame.</summary>
        protected void Activate()
        {
            m_Root.SetActive(true);
            EngineHost.Step();
        }

        /// <summary>Activates the level, lets the given values be set, and walks the player onto the pickup.</summary>
        protected void Touch(Vector3 position, Action set = null)
        {
            Activate();
            set?.Invoke();
            m_Rig.MoveTo(position);
            EngineHost.Step();
        }
    }
}
