/*
 * Builds the player: a default movement asset plus four per-state ones, then one "Player" object
 * on the Player layer. That object carries the CharacterController, physics, animations and
 * FPSCharacterController, a camera with a nested weapon camera and weapon root, and surface sound
 * collections. A child holds health, hitbox, inventory, drowning and the player controller.
 * MakePlayerAssets must run before BuildPlayer, which also reads s_FleshSurface, so the weapon
 * assets must exist by then. Components that refer to each other in a loop are created first and
 * linked afterwards with Set.
 */
using System.Collections.Generic;
using FPS;
using FPS.Audio;
using FPS.Character;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The player rig: the character (CharacterController, physics, animations, controller) with
    /// its cameras and weapon root, the player controller with its fight logic, hitbox, inventory,
    /// drowning damage (after ten seconds under water) and sounds, tagged and layered "Player".
    /// </summary>
    public static partial class Level
    {
        /// <summary>Where the player stands (the capsule's centre, feet on the floor); it faces +Z.</summary>
        public static readonly Vector3 PlayerStart = new Vector3(0f, 0.9f, 0f);

        /// <summary>
        /// Passed to the character controller as m_DefaultSettings; it moves at 6 forward and 5
        /// sideways.
        /// </summary>
        static FPSCharacterSettingsSO s_DefaultMoveSettings;
        static List<FPSCharacterSettingsSO> s_MoveSettings;

        #region Assets

        static void MakePlayerAssets()
        {
            s_DefaultMoveSettings = MoveSettings(FPSCharacterState.Default, 6f, 5f);
            // Walking runs at half the default forward speed (3 against 6), crouching is slowest
            // at 2, and swimming and diving match at 3.
            s_MoveSettings = new List<FPSCharacterSettingsSO>
            {
                MoveSettings(FPSCharacterState.Walking, 3f, 2.5f),
                MoveSettings(FPSCharacterState.Crouching, 2f, 2f),
                MoveSettings(FPSCharacterState.Swimming, 3f, 3f),
                MoveSettings(FPSCharacterState.Diving, 3f, 3f),
            };
        }

        /// <summary>
        /// Each asset is named from its state, e.g. Walking gives "WalkingMovement", and all share
        /// acceleration and drag of 10; only speed and strafe speed differ between states.
        /// </summary>
        static FPSCharacterSettingsSO MoveSettings(FPSCharacterState state, float speed, float strafeSpeed)
            => Asset<FPSCharacterSettingsSO>(state + "Movement", ("m_CharacterState", state),
                ("m_MoveSpeed", speed), ("m_MoveAcceleration", 10f), ("m_MoveDrag", 10f),
                ("m_StrafeSpeed", strafeSpeed), ("m_StrafeAcceleration", 10f), ("m_StrafeDrag", 10f));

        #endregion

        #region Scene

        static void BuildPlayer()
        {
            // Looked up once and used for every child except the hitbox, which goes on the
            // "Hitbox" layer.
            int playerLayer = Layer("Player");
            var player = Make("Player", position: PlayerStart, layer: playerLayer);
            player.tag = TagManager.PLAYER_TAG;
            // With height 1.8 and the object at y 0.9, the capsule spans y 0 to 1.8.
            var characterController = Add<CharacterController>(player, ("height", 1.8f), ("radius", 0.5f));
            // Only Swimming and Diving get physics settings; the two entries differ only in their
            // second value, -2 against -1.
            var physics = Add<FPSCharacterPhysics>(player, ("m_Settings", new List<FPSCharacterPhysicsSettings>
            {
                new FPSCharacterPhysicsSettings(FPSCharacterState.Swimming, 20f, -2f, 4f),
                new FPSCharacterPhysicsSettings(FPSCharacterState.Diving, 20f, -1f, 4f),
            }));

            // Cameras, with the head trigger that feels water, and the weapon root.
            var cameraObject = Child(player, "Camera", new Vector3(0f, 0.9f, 0f), playerLayer);
            // The camera sits 0.9 above the capsule centre, at world height 1.8, the capsule's
            // top; the "MainCamera" tag is what Camera.main looks up.
            cameraObject.tag = "MainCamera";
            // The main camera starts at 100 degrees, the value the options FOV slider is saved at;
            // the weapon camera keeps its own 60.
            var camera = Add<Camera>(cameraObject, ("m_FieldOfView", 100f));
            Add<PixelBoy>(cameraObject);
            var weaponCameraObject = Child(cameraObject, "WeaponCamera", layer: playerLayer);
            var weaponCamera = Add<Camera>(weaponCameraObject, ("m_FieldOfView", 60f));
            Add<PixelBoy>(weaponCameraObject);
            // The weapon root is offset right, down and forward of the camera by (0.25, -0.25,
            // 0.4); the animated root under it starts at zero offset from it.
            var weaponRoot = Child(cameraObject, "WeaponRoot", new Vector3(0.25f, -0.25f, 0.4f), playerLayer);
            var weaponRootAnimated = Child(weaponRoot, "WeaponRootAnimated", layer: playerLayer);
            // The camera object also gets its own sphere collider and a gravity-free Rigidbody for
            // the head, plus three separate blend effects for underwater, hit and pickup.
            var cameraController = Add<FPSCameraController>(cameraObject, ("m_Camera", camera), ("m_WeaponCamera", weaponCamera),
                ("m_HeadCollider", Add<SphereCollider>(cameraObject)), ("m_Rigidbody", Add<Rigidbody>(cameraObject, ("useGravity", false))),
                ("m_CFXBlendUnderwater", Add<Colorful.Blend>(cameraObject)), ("m_CFXBlendHit", Add<Colorful.Blend>(cameraObject)),
                ("m_CFXBlendPickup", Add<Colorful.Blend>(cameraObject)));

            // Footsteps, jumps, landing and water sounds, one collection per surface.
            var audio = Child(player, "Audio", layer: playerLayer);
            // This source on the Audio object serves the manager; each surface collection gets its
            // own source from SurfaceSounds.
            var audioManager = Add<AudioClipCollectionManager>(audio, ("m_AudioSource", Source(audio)));
            // The Default collection is the one handed to the character controller as its
            // m_AudioClipCollection.
            var steps = SurfaceSounds(audio, SurfaceType.Default);
            SurfaceSounds(audio, SurfaceType.Water);
            SurfaceSounds(audio, SurfaceType.Metal);

            // Each offset pairs a position with Euler angles; only the weapon look has a rotation
            // part, (2, 2, 2).
            var animations = Add<FPSCharacterAnimations>(player, ("m_CameraBobStrength", Offset(new Vector3(0f, 0.05f, 0f), Vector3.zero)),
                ("m_CameraBobSpeed", Offset(new Vector3(0f, 12f, 0f), Vector3.zero)),
                ("m_WeaponBobStrength", Offset(new Vector3(0.01f, 0.01f, 0f), Vector3.zero)),
                ("m_WeaponBobSpeed", Offset(new Vector3(6f, 12f, 0f), Vector3.zero)),
                ("m_WeaponLook", Offset(new Vector3(0.02f, 0.02f, 0f), new Vector3(2f, 2f, 2f))),
                ("m_CameraJumpAnimation", JumpAnimation(-0.1f)), ("m_WeaponJumpAnimation", JumpAnimation(-0.05f)));
            // The settings list is copied with new List, so changes to the component's list leave
            // s_MoveSettings as it is.
            var controller = Add<FPSCharacterController>(player, ("m_Physics", physics), ("m_Animations", animations),
                ("m_Camera", camera), ("m_WeaponRoot", weaponRoot.transform), ("m_WeaponRootAnimated", weaponRootAnimated.transform),
                ("m_CharacterController", characterController), ("m_DefaultSettings", s_DefaultMoveSettings),
                ("m_SettingList", new List<FPSCharacterSettingsSO>(s_MoveSettings)),
                ("m_AudioClipCollectionManager", audioManager), ("m_AudioClipCollection", steps));
            // The animations were added before the controller existed, so their back-reference to
            // it is set here once the controller is made.
            Set(animations, "m_CharacterController", controller);

            // Pausing stops the character, its physics and its camera; resuming starts them again.
            Add<FPS.Events.GameStateEventHandler>(player, ("m_Components", new List<Component> { controller, physics, animations, cameraController }));

            // The player controller: health and armor, hitbox (following them), items, drowning and pain sounds.
            var playerObject = Child(player, "PlayerController", layer: playerLayer);
            // Health starts full at 100 and can overcharge to 200; armor starts at 0, with a
            // maximum of 100 and an overcharge of 200.
            var fightLogic = Add<FightLogic>(playerObject, ("m_Data", Data(new FightLogicData(),
                ("m_HealthMax", 100), ("m_HealthStart", 100), ("m_HealthMaxOvercharge", 200),
                ("m_ArmorMax", 100), ("m_ArmorStart", 0), ("m_ArmorMaxOvercharge", 200))));
            // Only the height is set, so Unity's default capsule radius of 0.5 applies, matching
            // the CharacterController.
            var collider = Add<CapsuleCollider>(playerObject, ("height", 1.8f));
            var inventory = Add<ItemInventory>(playerObject);
            var voice = Source(playerObject);
            // Entries are keyed "pain", "drown" and "death", and the player controller plays them
            // through this collection and its own source.
            var sounds = Add<AudioClipCollection>(playerObject, ("m_Key", "player"), ("m_AudioSource", voice),
                ("m_ItemList", new List<AudioClipCollectionItem>
                {
                    new AudioClipCollectionItem("pain", Clip("player_pain")),
                    new AudioClipCollectionItem("drown", Clip("player_drown")),
                    new AudioClipCollectionItem("death", Clip("player_death", 1f)),
                }));
            // The hitbox trigger is larger than the body: radius 0.6 against 0.5, height 2.2
            // against 1.8. With its centre raised 0.1 it spans local y -1.0 to 1.2.
            var hitbox = Child(playerObject, "Hitbox", layer: Layer("Hitbox"));
            Add<CapsuleCollider>(hitbox, ("m_IsTrigger", true), ("radius", 0.6f), ("height", 2.2f), ("center", new Vector3(0f, 0.1f, 0f)));
            Add<Hitbox>(hitbox, ("m_FightLogic", fightLogic), ("m_UpdateValuesFromFightlogic", true));
            // Marks the hitbox with the flesh surface data made among the weapon assets.
            Add<SurfaceInfo>(hitbox, ("m_SurfaceTypeData", s_FleshSurface));
            // The drowning dealer targets the player's own fight logic with 10 damage each
            // 1-second interval; the player controller receives it alongside an oxygen maximum of
            // 10.
            var drowning = Add<DamageDealer>(Child(playerObject, "Drowning", layer: playerLayer),
                ("m_Target", fightLogic), ("m_DamageData", new DamageData(10f)), ("m_DamageInterval", 1f));
            Add<FPSPlayerController>(playerObject, ("m_OxygenAmountMax", 10f), ("m_FightLogic", fightLogic), ("m_Collider", collider),
                ("m_AudioClipCollectionManager", audioManager), ("m_AudioClipCollection", sounds),
                ("m_DamageDealerDrowning", drowning), ("m_ItemInventory", inventory));
        }

        /// <summary>The character's sounds on one surface, keyed by the surface's name.</summary>
        static FPSCharacterAudioClipCollection SurfaceSounds(GameObject audio, SurfaceType surface)
        {
            // For example SurfaceType.Metal gives the key "metal" and a child object named
            // "Metal".
            string key = surface.ToString().ToLower();
            var collectionObject = Child(audio, surface.ToString(), layer: audio.layer);
            var source = Source(collectionObject);
            var collection = Add<FPSCharacterAudioClipCollection>(collectionObject, ("m_Key", key), ("m_AudioSource", source), ("m_SurfaceType", surface));
            // Reflection walks the type's public fields. Each field holding an
            // AudioClipCollectionItem gets the collection's own source and a clip named key + "_"
            // + item.Key, e.g. "metal_" followed by the item's key. Null fields and fields of
            // other types fail the is-pattern and are left alone.
            foreach (var field in typeof(FPSCharacterAudioClipCollection).GetFields())
            {
                if (field.GetValue(collection) is AudioClipCollectionItem item)
                {
                    Data(item, ("m_AudioSource", source), ("m_AudioClip", Clip(key + "_" + item.Key, 0.3f)));
                }
            }
            return collection;
        }

        /// <summary>
        /// Builds the position-and-rotation pair that the animation settings above take.
        /// </summary>
        static PSR Offset(Vector3 position, Vector3 eulerAngles) => new PSR { Position = position, EulerAngles = eulerAngles };

        /// <summary>A dip that eases back over the jump animation's second.</summary>
        static FuckerClass JumpAnimation(float dip) => new FuckerClass
        {
            m_PositionCurves = new AnimationCurve3 { m_CurveX = new AnimationCurve(), m_CurveY = AnimationCurve.Linear(0f, dip, 1f, 0f), m_CurveZ = new AnimationCurve() },
            m_RotationCurves = new AnimationCurve3 { m_CurveX = AnimationCurve.Linear(0f, dip, 1f, 0f), m_CurveY = new AnimationCurve(), m_CurveZ = new AnimationCurve() },
            m_Time = 1f,
        };

        #endregion
    }
}
