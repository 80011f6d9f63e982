/*
 * Builds the two ammo types with their pools, two weapon types with their data and prefabs in
 * numbered slots, the rocket projectile and its explosion, and the effect prefabs listed in
 * s_EffectPools. MakeWeaponAssets fills every static field here. MakeGameDatabase later turns
 * s_EffectPools into the "vfx" collection, and BuildPlayer reads s_FleshSurface, so both need it
 * run first. BuildWeapons hands slots, pools and the starting weapon to a WeaponController under
 * the Controllers root, so it needs MakeWeaponAssets and BuildControllers done.
 */
using System.Collections.Generic;
using FPS;
using FPS.VFX;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The weapons: a hitscan pistol (with a zoomed alt-fire mode) and a projectile rocket launcher,
    /// their data, ammo types and pools and slots, the rocket and its explosion, and the effect
    /// prefabs pooled for the shots (tracers, impacts, bullet holes, blood, damage popups).
    /// </summary>
    public static partial class Level
    {
        /// <summary>
        /// Each AmmoPool and WeaponData points at one of these ammo assets, and each weapon prefab
        /// at one of the weapon types.
        /// </summary>
        public static AmmoType Bullets { get; private set; }
        public static AmmoType Rockets { get; private set; }
        public static WeaponType Pistol { get; private set; }
        public static WeaponType Launcher { get; private set; }

        static List<AmmoPool> s_AmmoPools;
        static List<WeaponSlot> s_WeaponSlots;
        static SurfaceTypeData s_FleshSurface;

        /// <summary>Pool keys the weapons and VFXController ask for, with their prefabs.</summary>
        static List<(string key, GameObject prefab, int size, float lifetime)> s_EffectPools;

        #region Assets

        static void MakeWeaponAssets()
        {
            // The flesh surface carries a DamageData built with no arguments.
            s_FleshSurface = Asset<SurfaceTypeData>("Flesh", ("m_SurfaceType", SurfaceType.Flesh), ("m_DamageData", new DamageData()));

            Bullets = Asset<AmmoType>("Bullets");
            Rockets = Asset<AmmoType>("Rockets");
            // Bullets start at 48 of a 200 cap; rockets start at 5 of 20.
            s_AmmoPools = new List<AmmoPool>
            {
                Asset<AmmoPool>("BulletsPool", ("m_AmmoType", Bullets), ("m_AmountMax", 200), ("m_AmountStart", 48), ("m_Sprite", new Sprite { name = "bullets" })),
                Asset<AmmoPool>("RocketsPool", ("m_AmmoType", Rockets), ("m_AmountMax", 20), ("m_AmountStart", 5), ("m_Sprite", new Sprite { name = "rockets" })),
            };

            Pistol = Asset<WeaponType>("Pistol");
            Launcher = Asset<WeaponType>("Launcher");

            // The same PistolData serves both modes: zoom 1 and speed 1 for normal fire, zoom 2
            // and speed 0.5 for the zoomed one. Its spreads use Spread, so Spread(0.5) allows -0.5
            // to 0.5 on both axes.
            var pistolData = Asset<WeaponData>("Pistol", PistolData(1f, 1f));
            var pistolZoomData = Asset<WeaponData>("PistolZoom", PistolData(2f, 0.5f));
            // Unlike the pistol, the launcher scans by projectile using RocketData and
            // ExplosionData, has zero spread on every axis and no zoom (magnification 1).
            var launcherData = Asset<WeaponData>("Launcher",
                ("m_DamageData", new DamageData(40f, 1f, 1f, 0.5f, 0.1f)),
                ("m_BulletsPerShot", 1), ("m_Firerate", 1.5f), ("m_HasAutofire", true),
                ("m_MagazineSize", 4), ("m_ReloadTime", 0.8f), ("m_CockTime", 0.3f), ("m_AmmoPerReload", 1),
                ("m_AmmoType", Rockets), ("m_ScanType", WeaponScanType.Projectile),
                ("m_ProjectileData", RocketData()), ("m_ExplosionData", ExplosionData()),
                ("m_SpreadMin", Spread(0f)), ("m_SpreadMax", Spread(0f)), ("m_SpreadAdd", Spread(0f)),
                ("m_ZoomMagnification", 1f), ("m_Audio", WeaponAudio("launcher")),
                ("m_Crosshair", Asset<CrosshairData>("LauncherCrosshair", ("m_Sprite", new Sprite { name = "crosshair_launcher" }), ("m_Size", 1.5f))));

            // The keys Alpha1 and Alpha2 pair with indices 0 and 1; the pistol prefab carries both
            // its data assets, normal first.
            s_WeaponSlots = new List<WeaponSlot>
            {
                Asset<WeaponSlot>("PistolSlot", ("m_WeaponPrefab", WeaponPrefab("Pistol", Pistol, pistolData, pistolZoomData)), ("m_KeyCode", KeyCode.Alpha1), ("m_Index", 0)),
                Asset<WeaponSlot>("LauncherSlot", ("m_WeaponPrefab", WeaponPrefab("Launcher", Launcher, launcherData)), ("m_KeyCode", KeyCode.Alpha2), ("m_Index", 1)),
            };

            // Each tuple is key, prefab, pool size and lifetime: decals keep 20 pooled objects
            // with lifetime 10, impacts 10 with lifetime 1, and the tracer 10 with lifetime 0.
            s_EffectPools = new List<(string, GameObject, int, float)>
            {
                ("tracer_bullet", Add<TracerBullet>(Prefab("TracerBullet")).gameObject, 10, 0f),
                ("impact_default", ImpactPrefab("ImpactDefault"), 10, 1f),
                ("impact_flesh", ImpactPrefab("ImpactFlesh"), 10, 1f),
                ("bullet_hole", DecalPrefab("BulletHole"), 20, 10f),
                ("bullet_wound", DecalPrefab("BulletWound"), 20, 10f),
                ("blood_splatter", DecalPrefab("BloodSplatter"), 20, 10f),
                ("damage_info_popup", PopupPrefab(), 10, 1f),
            };
        }

        /// <summary>The pistol's data; the zoomed mode (alt fire) magnifies and slows the player.</summary>
        static (string, object)[] PistolData(float zoom, float speedMultiplier) => new (string, object)[]
        {
            ("m_DamageData", new DamageData(10f, 1f, 1f, 0.2f, 0f)),
            ("m_BulletsPerShot", 1), ("m_Firerate", 4f), ("m_HasAutofire", true),
            ("m_MagazineSize", 12), ("m_ReloadTime", 1f), ("m_CockTime", 0.3f), ("m_AmmoPerReload", 12),
            ("m_HeatPerShot", 0.05f), ("m_HeatCooldownDelay", 0.5f), ("m_HeatCooldownTime", 2f),
            ("m_AmmoType", Bullets), ("m_ScanType", WeaponScanType.Hitscan), ("m_HitscanRange", 100f),
            ("m_SpreadMin", Spread(0f)), ("m_SpreadMax", Spread(0.5f)), ("m_SpreadAdd", Spread(0.1f)),
            ("m_ZoomMagnification", zoom), ("m_ZoomSpeed", 10f), ("m_PlayerSpeedMultiplier", speedMultiplier),
            ("m_VisualCameraRecoil", Data(new WeaponData.VisualCameraRecoil(), ("m_RotX", new Vector2(0.5f, 1f)))),
            ("m_VisualWeaponRecoil", Data(new WeaponData.VisualWeaponRecoil(), ("m_PosZ", new Vector2(-0.05f, -0.02f)))),
            ("m_Audio", WeaponAudio("pistol")),
            ("m_Crosshair", Asset<CrosshairData>("PistolCrosshair", ("m_Sprite", new Sprite { name = "crosshair_pistol" }))),
        };

        /// <summary>A spread from -value to value on both axes.</summary>
        static WeaponSpread Spread(float value) => Data(new WeaponSpread(),
            ("m_Horizontal", new MinMaxFloat(-value, value)), ("m_Vertical", new MinMaxFloat(-value, value)));

        /// <summary>
        /// Clip names come from the weapon prefix, e.g. "pistol" gives "pistol_shoot"; only the
        /// shoot, reload and empty clips get a second argument.
        /// </summary>
        static WeaponData.WeaponAudio WeaponAudio(string weapon) => new WeaponData.WeaponAudio
        {
            m_ClipSwitchWeaponMode = Clip(weapon + "_switch"),
            m_ClipShoot = Clip(weapon + "_shoot", 0.3f),
            m_ClipReload = Clip(weapon + "_reload", 1f),
            m_ClipCock = Clip(weapon + "_cock"),
            m_ClipEmpty = Clip(weapon + "_empty", 0.2f),
            m_ClipWarmup = Clip(weapon + "_warmup"),
            m_ClipCooldown = Clip(weapon + "_cooldown"),
        };

        static ProjectileData RocketData()
        {
            // The rocket and its model are on the Projectile layer, with a 0.2-radius trigger as
            // its collider.
            var rocket = Prefab("Rocket", Layer("Projectile"));
            var model = Child(rocket, "Model", layer: Layer("Projectile"));
            var collider = Add<SphereCollider>(rocket, ("m_IsTrigger", true), ("radius", 0.2f));
            // Unity reports trigger contacts only when a Rigidbody is involved; being kinematic
            // and gravity-free, this one moves only when code moves it.
            Add<Rigidbody>(rocket, ("isKinematic", true), ("useGravity", false));
            var light = Add<Light>(rocket);
            var audio = Source(rocket);
            // The rocket has 1 health, and its hitbox trigger, radius 0.3 on the Hitbox layer, is
            // larger than its 0.2 collider.
            var fightLogic = Add<FightLogic>(rocket, ("m_Data", Data(new FightLogicData(), ("m_HealthMax", 1), ("m_HealthStart", 1))));
            var hitbox = Add<Hitbox>(Child(rocket, "Hitbox", layer: Layer("Hitbox")), ("m_FightLogic", fightLogic));
            Add<SphereCollider>(hitbox.gameObject, ("m_IsTrigger", true), ("radius", 0.3f));
            var projectile = Add<Projectile>(rocket, ("m_ModelRoot", model.transform), ("m_AudioSource", audio), ("m_Light", light),
                ("m_Collider", collider), ("m_FightLogic", fightLogic), ("m_Hitbox", hitbox));

            // At a steady 20 units per second, the 3-second lifetime covers at most 60 units.
            return Asset<ProjectileData>("Rocket", ("m_Speed", 20f), ("m_Lifetime", 3f), ("m_ProjectilePrefab", projectile),
                ("m_AudioClipLaunch", Clip("rocket_launch")), ("m_AudioClipTravel", Clip("rocket_travel", 1f)), ("m_AudioClipImpact", Clip("rocket_impact")));
        }

        static ExplosionData ExplosionData()
        {
            // The data is made before the prefab because the Explosion component needs it; the
            // damage falloff curve runs linearly from 1 at 0 to 0 at 1.
            var data = Asset<ExplosionData>("RocketExplosion", ("m_DamageData", new DamageData(60f)), ("m_Radius", 3f),
                ("m_DamageFalloffCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f)), ("m_ClipExplode", Clip("explosion", 1f)));
            var explosion = Prefab("Explosion");
            var model = Child(explosion, "Model");
            // Set closes the loop, giving the data a reference back to the Explosion component
            // that holds it.
            Set(data, "m_ExplosionPrefab", Add<Explosion>(explosion, ("m_Data", data), ("m_ModelRoot", model.transform),
                ("m_AudioSource", Source(explosion)), ("m_Light", Add<Light>(explosion, ("m_Intensity", 4f)))));
            return data;
        }

        /// <summary>
        /// A weapon prefab: model with its animator, muzzle flash, one audio source per sound, and
        /// the handler that stops it while the game is paused.
        /// </summary>
        static Weapon WeaponPrefab(string name, WeaponType type, params WeaponData[] data)
        {
            var weapon = Prefab(name);
            var controller = new RuntimeAnimatorController { name = name + "Animator" };
            controller.animationClips = new[] { AnimationClip.Create(name + "@Shoot", 0.2f), AnimationClip.Create(name + "@Reload", 1f) };
            var model = Child(weapon, "Model");
            var animator = Add<Animator>(model, ("m_Controller", controller));
            // The muzzle flash sits 0.05 up and 0.3 forward of the weapon's origin, with one Flash
            // child and a light.
            var flash = Child(weapon, "MuzzleFlash", new Vector3(0f, 0.05f, 0.3f));
            var muzzleFlash = Add<MuzzleFlash>(flash, ("m_FlashObjectList", new List<GameObject> { Child(flash, "Flash") }),
                ("m_Light", Add<Light>(flash)));
            // Eight AudioSources are added, one per field, so each sound has its own source. The
            // data list keeps the order of the params, so the pistol's normal data comes before
            // its zoom data.
            var component = Add<Weapon>(weapon, ("m_WeaponType", type), ("m_WeaponDataList", new List<WeaponData>(data)),
                ("m_Model", model), ("m_ModelAnimator", animator), ("m_MuzzleFlash", muzzleFlash),
                ("m_AudioSource", Source(weapon)), ("m_AudioShoot", Source(weapon)), ("m_AudioReload", Source(weapon)),
                ("m_AudioCock", Source(weapon)), ("m_AudioEmpty", Source(weapon)), ("m_AudioWarmup", Source(weapon)),
                ("m_AudioCooldown", Source(weapon)), ("m_AudioSwitchWeaponMode", Source(weapon)));
            // Pausing stops the weapon; resuming starts it again.
            Add<FPS.Events.GameStateEventHandler>(weapon, ("m_Components", new List<Component> { component }));
            return component;
        }

        static GameObject ImpactPrefab(string name)
        {
            var impact = Prefab(name);
            // The impact's clip is named by the prefab name in lower case, e.g. "ImpactFlesh"
            // gives "impactflesh"; its light lifetime is 0.1.
            Add<Impact>(impact, ("m_AudioSource", Source(impact, Clip(name.ToLower()))), ("m_Light", Add<Light>(impact)), ("m_LightLifetime", 0.1f));
            return impact;
        }

        static GameObject DecalPrefab(string name)
        {
            var decal = Prefab(name);
            // Both decal types are named Decal, so each is written with its namespace; FPS.Decal
            // is given the other one as its m_Decal.
            Add<FPS.Decal>(decal, ("m_Decal", Add<ThreeEyedGames.Decal>(decal)));
            return decal;
        }

        static GameObject PopupPrefab()
        {
            var popup = Prefab("DamageInfoPopup");
            // The popup shows its text through a TextMesh on the same object.
            Add<DamageInfoPopup>(popup, ("m_TextMesh", Add<TextMesh>(popup)));
            return popup;
        }

        #endregion

        #region Scene

        static void BuildWeapons()
        {
            // The slot and pool lists are copied with new List, so the controller's lists are
            // separate from the static ones; the starting weapon is the pistol.
            Add<WeaponController>(Controller("WeaponController"), ("m_StartingWeapon", Pistol),
                ("m_WeaponSlotList", new List<WeaponSlot>(s_WeaponSlots)), ("m_AmmoPoolList", new List<AmmoPool>(s_AmmoPools)));
        }

        #endregion
    }
}
