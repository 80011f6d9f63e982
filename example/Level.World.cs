using System.Collections.Generic;
using FPS;
using FPS.Data;
using QUARILOR.TriggerSystem;
using UnityEngine;
using UnityEngine.AI;

namespace Example
{
    /// <summary>
    /// The world: a floor with a wall at its far end, an enemy spawner with its enemy prefab, one
    /// pickup of each kind in a row to the player's left, a secret area to the right and the map end
    /// behind; behind the player a pool (water over the head), a metal plate, an acid puddle (hurts
    /// every second) and a shock plate (hurts once) in a row, and further back a low ceiling to
    /// crouch under and a teleporter to the top of a tower to fall from. The player stands at the
    /// origin facing +Z, the enemy spawns ahead.
    /// </summary>
    public static partial class Level
    {
        /// <summary>
        /// Ten metres straight ahead of the player at the origin; the spawner there is turned 180°
        /// to face back toward the player.
        /// </summary>
        public static readonly Vector3 EnemySpawnPosition = new Vector3(0f, 0f, 10f);
        /// <summary>
        /// The five pickups sit 2 m apart along -X, from -3 to -11, half a metre above the floor's
        /// top at y = 0.
        /// </summary>
        public static readonly Vector3 HealthPickupPosition = new Vector3(-3f, 0.5f, 0f);
        public static readonly Vector3 ArmorPickupPosition = new Vector3(-5f, 0.5f, 0f);
        public static readonly Vector3 WeaponPickupPosition = new Vector3(-7f, 0.5f, 0f);
        public static readonly Vector3 AmmoPickupPosition = new Vector3(-9f, 0.5f, 0f);
        public static readonly Vector3 ItemPickupPosition = new Vector3(-11f, 0.5f, 0f);
        /// <summary>
        /// The secret area lies 6 m to the right and the map end 8 m behind. Both trigger zones are
        /// lifted 1 m, so their 2 m boxes span y 0 to 2.
        /// </summary>
        public static readonly Vector3 SecretAreaPosition = new Vector3(6f, 1f, 0f);
        public static readonly Vector3 MapEndPosition = new Vector3(0f, 1f, -8f);

        /// <summary>Floor points: the pool's middle, the surface pads, under the low ceiling, the teleporter and the tower.</summary>
        public static readonly Vector3 PoolPosition = new Vector3(-8f, 0f, -4f);
        /// <summary>
        /// The pads are 3 m apart at z = -4. Each pad is 2 m wide, which leaves a 1 m gap between
        /// neighbours. The 4 m pool at x = -8 spans x -10 to -6.
        /// </summary>
        public static readonly Vector3 MetalPlatePosition = new Vector3(3f, 0f, -4f);
        public static readonly Vector3 AcidPosition = new Vector3(6f, 0f, -4f);
        public static readonly Vector3 ShockPlatePosition = new Vector3(9f, 0f, -4f);
        public static readonly Vector3 LowCeilingPosition = new Vector3(-6f, 0f, -12f);
        public static readonly Vector3 TeleporterPosition = new Vector3(12f, 0f, -12f);
        public static readonly Vector3 TowerPosition = new Vector3(17f, 0f, -12f);
        /// <summary>
        /// The tower's box is centred at half this height, so its top is at y = 20 and the fall
        /// from it is 20 m.
        /// </summary>
        const float TOWER_HEIGHT = 20f;

        public static EnemyTypeSO EnemyType { get; private set; }
        public static ItemType Key { get; private set; }

        static GameObject s_EnemyPrefab;
        static List<(string name, Vector3 position, PickupData data)> s_Pickups;
        static TriggerActionType s_TriggerAction;
        static SurfaceTypeData s_MetalSurface;
        static SurfaceTypeData s_AcidSurface;
        static SurfaceTypeData s_ShockSurface;

        #region Assets

        /// <summary>
        /// Must run before BuildWorld, which reads EnemyType, s_Pickups, s_TriggerAction and the
        /// surfaces; a null s_Pickups would make its foreach throw.
        /// </summary>
        static void MakeWorldAssets()
        {
            // Set before EnemyPrefab, which stores EnemyType on the prefab's Enemy.
            EnemyType = Asset<EnemyTypeSO>("Soldier");
            s_EnemyPrefab = EnemyPrefab();

            var health = Asset<PickupType>("Health");
            var armor = Asset<PickupType>("Armor");
            var weapon = Asset<PickupType>("Weapon");
            var ammo = Asset<PickupType>("Ammo");
            var item = Asset<PickupType>("Item");
            // Key is assigned before the list because KeyPickup refers to it.
            Key = Asset<ItemType>("Key");
            s_Pickups = new List<(string, Vector3, PickupData)>
            {
                ("HealthPickup", HealthPickupPosition, Asset<HealthPickupData>("MegaHealth", ("m_PickupType", health),
                    ("m_HealthPickupType", Asset<HealthPickupType>("Mega")), ("m_Value", 100), ("m_Overcharge", true))),
                ("ArmorPickup", ArmorPickupPosition, Asset<ArmorPickupData>("SmallArmor", ("m_PickupType", armor),
                    ("m_ArmorPickupType", Asset<ArmorPickupType>("Small")), ("m_Value", 25))),
                ("WeaponPickup", WeaponPickupPosition, Asset<WeaponPickupData>("LauncherPickup", ("m_PickupType", weapon),
                    ("m_WeaponType", Launcher), ("m_AmmoValue", 5))),
                ("AmmoPickup", AmmoPickupPosition, Asset<AmmoPickupData>("SmallBullets", ("m_PickupType", ammo),
                    ("m_AmmoPickupType", Asset<AmmoPickupType>("Small")), ("m_AmmoType", Bullets), ("m_AmmoValue", 12))),
                ("ItemPickup", ItemPickupPosition, Asset<ItemPickupData>("KeyPickup", ("m_PickupType", item), ("m_ItemType", Key))),
            };

            s_TriggerAction = Asset<TriggerActionType>(TriggerActionType.TYPE_STR_TRIGGER);

            // Metal gets a DamageData with no value. Acid deals 5 with m_DamagePerSec 1, matching
            // "hurts every second". Shock deals 10 with no per-second rate.
            s_MetalSurface = Asset<SurfaceTypeData>("Metal", ("m_SurfaceType", SurfaceType.Metal), ("m_DamageData", new DamageData()));
            s_AcidSurface = Asset<SurfaceTypeData>("Acid", ("m_SurfaceType", SurfaceType.Acid), ("m_DamageData", new DamageData(5f)), ("m_DamagePerSec", 1f));
            s_ShockSurface = Asset<SurfaceTypeData>("Shock", ("m_SurfaceType", SurfaceType.Electricity), ("m_DamageData", new DamageData(10f)));
        }

        /// <summary>
        /// The enemy: body collider, awareness trigger (on a child, heard through the kinematic
        /// body), hitboxes for body and head that follow its fight logic, one hitscan attack, its
        /// agent, and the handler that stops them while the game is paused.
        /// </summary>
        static GameObject EnemyPrefab()
        {
            int enemyLayer = Layer("Enemy"), hitboxLayer = Layer("Hitbox");
            var enemy = Prefab("Soldier", enemyLayer);
            enemy.tag = TagManager.ENEMY_TAG;

            // The soldier starts at its full 150 health and with no armor, out of a maximum of 50.
            var fightData = Data(new FightLogicData(), ("m_HealthMax", 150), ("m_HealthStart", 150), ("m_HealthMaxOvercharge", 150),
                ("m_ArmorMax", 50), ("m_ArmorStart", 0), ("m_ArmorMaxOvercharge", 50));
            var data = Asset<EnemyData>("SoldierData", ("m_FightLogicData", fightData),
                ("m_AwarenessRadius", 20f), ("m_EngagementRadius", 30f), ("m_FieldOfView", 90f),
                ("m_EvaluatingDuration", 1f), ("m_StartSearchingDelay", 2f), ("m_SearchingDuration", 4f),
                ("m_MoveSpeed", 2f), ("m_AngularSpeed", 180f), ("m_AttackCooldownMin", 1.5f), ("m_AttackCooldownMax", 3f),
                ("m_AudioClipIdle", Clip("soldier_idle", 2f)), ("m_AudioClipWakeup", Clip("soldier_wakeup")),
                ("m_AudioClipEngage", Clip("soldier_engage")), ("m_AudioClipSearch", Clip("soldier_search")),
                ("m_AudioClipPrepareAttack", Clip("soldier_prepare")), ("m_AudioClipAttack", Clip("soldier_attack")),
                ("m_AudioClipPain", Clip("soldier_pain")), ("m_AudioClipDeath", Clip("soldier_death", 1f)));
            var attackData = Asset<EnemyAttackData>("SoldierRifle", ("m_ScanType", WeaponScanType.Hitscan),
                ("m_Range", new MinMaxFloat(0f, 25f)), ("m_DamageData", new DamageData(5f)),
                ("m_BurstCount", 3), ("m_BurstRate", 4f), ("m_Spread", Spread(0.5f)),
                ("m_SpreadProjection", WeaponSpreadProjectionType.Target), ("m_PrepareAttackTime", 0.5f),
                ("m_AttackCooldownTime", 1f), ("m_HitscanRange", 50f),
                ("m_AudioClipPrepareAttack", Clip("rifle_prepare")), ("m_AudioClipAttack", Clip("rifle_shot", 0.2f)));

            // Centre 1 and height 2 put the capsule from the feet at y = 0 up to 2 m.
            var body = Add<CapsuleCollider>(enemy, ("center", new Vector3(0f, 1f, 0f)), ("radius", 0.4f), ("height", 2f));
            // Kinematic and without gravity, so only the agent moves it. The child triggers report
            // through this body.
            Add<Rigidbody>(enemy, ("isKinematic", true), ("useGravity", false));
            // The agent halts 5 m short of its destination.
            var agent = Add<NavMeshAgent>(enemy, ("stoppingDistance", 5f));
            var fightLogic = Add<FightLogic>(enemy, ("m_Data", fightData));
            var controller = new RuntimeAnimatorController { name = "SoldierAnimator" };
            // The PrepareAttack clip is 0.5 s long, the same as m_PrepareAttackTime in the attack
            // data.
            controller.animationClips = new[] { AnimationClip.Create("Enemy@PrepareAttack", 0.5f), AnimationClip.Create("Enemy@Attack", 0.75f) };
            var animator = Add<Animator>(enemy, ("m_Controller", controller));

            // On Ignore Hitscan, so hitscan shots pass through the awareness sphere and only the
            // hitboxes take hits.
            var awareness = Add<SphereCollider>(Child(enemy, "Awareness", layer: Layer("Ignore Hitscan")), ("m_IsTrigger", true));
            var model = Child(enemy, "Model", layer: enemyLayer);

            var bodyHitbox = Child(enemy, "Body", layer: hitboxLayer);
            // This box spans y 0.3 to 1.6. The head sphere below spans 1.55 to 2.05, so the two
            // overlap slightly at the neck.
            Add<BoxCollider>(bodyHitbox, ("m_IsTrigger", true), ("center", new Vector3(0f, 0.95f, 0f)), ("size", new Vector3(0.8f, 1.3f, 0.5f)));
            Add<Hitbox>(bodyHitbox, ("m_FightLogic", fightLogic), ("m_UpdateValuesFromFightlogic", true));
            Add<SurfaceInfo>(bodyHitbox, ("m_SurfaceTypeData", s_FleshSurface));
            var head = Child(enemy, "Head", new Vector3(0f, 1.8f, 0f), hitboxLayer);
            Add<SphereCollider>(head, ("m_IsTrigger", true), ("radius", 0.25f));
            // Head hits count double.
            Add<Hitbox>(head, ("m_FightLogic", fightLogic), ("m_DamageMultiplier", 2f), ("m_UpdateValuesFromFightlogic", true));
            Add<SurfaceInfo>(head, ("m_SurfaceTypeData", s_FleshSurface));

            var attackRoot = Child(enemy, "AttackRoot", new Vector3(0f, 1.5f, 0.3f), enemyLayer);
            var attack = Add<EnemyAttack>(Child(enemy, "Rifle", new Vector3(0f, 1.5f, 0f), enemyLayer), ("m_Data", attackData));
            var projectileRoot = Child(enemy, "ProjectileRoot", new Vector3(0f, 1.5f, 0.5f), enemyLayer);

            Add<Enemy>(enemy, ("m_EnemyType", EnemyType), ("m_Data", data), ("m_Collider", body), ("m_AwarenessTrigger", awareness),
                ("m_FightLogic", fightLogic), ("m_ModelRoot", model.transform), ("m_Animator", animator),
                ("m_AudioSource", Source(enemy)), ("m_AudioSourceAttack", Source(enemy)), ("m_NavMeshAgent", agent),
                ("m_ProjectileRoot", projectileRoot.transform), ("m_AttackRoot", attackRoot.transform),
                ("m_AttackList", new List<EnemyAttack> { attack }));
            // Only the attack and the agent are handed over to be stopped while paused.
            Add<FPS.Events.GameStateEventHandler>(enemy, ("m_Components", new List<Component> { attack, agent }));
            return enemy;
        }

        #endregion

        #region Scene

        static void BuildWorld()
        {
            // A 1 m thick box centred at -0.5, so its top is at y = 0. It spans ±20 m, and the 4 m
            // wall stands at its far edge, z = 20.
            var floor = Make("Floor", position: new Vector3(0f, -0.5f, 0f));
            Add<BoxCollider>(floor, ("size", new Vector3(40f, 1f, 40f)));
            var wall = Make("Wall", position: new Vector3(0f, 2f, 20f));
            Add<BoxCollider>(wall, ("size", new Vector3(40f, 4f, 1f)));

            var spawner = Make("EnemySpawner", position: EnemySpawnPosition);
            spawner.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            Add<EnemySpawner>(spawner, ("m_EnemyType", EnemyType), ("m_AutoRespawnRate", 1f));

            var pickups = Make("Pickups");
            foreach (var (name, position, data) in s_Pickups)
            {
                // On Ignore Hitscan, so shots pass through pickups.
                var pickup = Make(name, pickups.transform, position, Layer("Ignore Hitscan"));
                Add<BoxCollider>(pickup, ("m_IsTrigger", true));
                Add<Pickup>(pickup, ("m_Data", data));
            }

            var secret = TriggerZone("SecretArea", SecretAreaPosition);
            Add<SecretArea>(secret.gameObject, ("m_Trigger", secret));
            var mapEnd = TriggerZone("MapEnd", MapEndPosition);
            Add<MapEnd>(mapEnd.gameObject, ("m_Trigger", mapEnd));

            // Raised by half its 2.5 m height, so the water fills y 0 to 2.5 above the floor.
            var pool = Make("Pool", position: PoolPosition + new Vector3(0f, 1.25f, 0f), layer: Layer("Water"));
            Add<BoxCollider>(pool, ("m_IsTrigger", true), ("size", new Vector3(4f, 2.5f, 4f)));
            SurfacePad("MetalPlate", MetalPlatePosition, s_MetalSurface);
            SurfacePad("Acid", AcidPosition, s_AcidSurface);
            SurfacePad("ShockPlate", ShockPlatePosition, s_ShockSurface);
            // A 1 m box centred at 1.5, so its underside is 1 m above the floor.
            var ceiling = Make("LowCeiling", position: LowCeilingPosition + new Vector3(0f, 1.5f, 0f));
            Add<BoxCollider>(ceiling, ("size", new Vector3(3f, 1f, 3f)));

            var tower = Make("Tower", position: TowerPosition + new Vector3(0f, TOWER_HEIGHT * 0.5f, 0f));
            Add<BoxCollider>(tower, ("size", new Vector3(4f, TOWER_HEIGHT, 4f)));
            // Local to the tower's centre at y = 10, so the Top point lands at world y = 20 +
            // PlayerStart.y.
            var top = Child(tower, "Top", new Vector3(0f, TOWER_HEIGHT * 0.5f + PlayerStart.y, 0f));
            // Lifted 1 m so the 2 m zone rests on the floor.
            var teleporter = TriggerZone("Teleporter", TeleporterPosition + Vector3.up);
            Add<Teleporter>(teleporter.gameObject, ("m_Trigger", teleporter), ("m_TriggerHandler", Add<FPS.Triggers.TriggerHandlerEvenOlder>(teleporter.gameObject)),
                ("m_Target", top.transform));
        }

        /// <summary>A 2 m square pad on the floor (its top a centimetre above it) with its surface.</summary>
        static void SurfacePad(string name, Vector3 position, SurfaceTypeData surface)
        {
            // With height 0.1 centred at -0.04, the pad spans y -0.09 to 0.01. Its top rises 1 cm
            // above the floor's top, so a ray cast down meets the pad first.
            var pad = Make(name, position: position + new Vector3(0f, -0.04f, 0f));
            Add<BoxCollider>(pad, ("size", new Vector3(2f, 0.1f, 2f)));
            Add<SurfaceInfo>(pad, ("m_SurfaceTypeData", surface));
        }

        /// <summary>A 2 m trigger zone that is triggered when the player enters it.</summary>
        static Trigger TriggerZone(string name, Vector3 position)
        {
            // On Ignore Hitscan, so shots pass through the zone.
            var zone = Make(name, position: position, layer: Layer("Ignore Hitscan"));
            Add<BoxCollider>(zone, ("m_IsTrigger", true), ("size", new Vector3(2f, 2f, 2f)));
            // The zone fires a single on-enter action of the trigger type made in MakeWorldAssets.
            return Add<Trigger>(zone, ("m_OnEnterActions", new List<TriggerAction> { Data(new TriggerAction(), ("m_ActionType", s_TriggerAction)) }));
        }

        #endregion
    }
}
