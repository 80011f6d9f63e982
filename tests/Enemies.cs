using System.Collections.Generic;
using System.Linq;
using Example;
using FPS;
using FPS.Data;
using UnityEngine;
using UnityEngine.AI;
using static Tests.Fighters;

namespace Tests
{
    /// <summary>
    /// The smallest enemy the Enemy class runs with, as its prefab holds it: body and awareness
    /// colliders, NavMeshAgent, Animator, two audio sources, FightLogic with a hitbox child, an
    /// attack root and its attacks. It stands still (speed 0) and attacks as soon as it engages
    /// (cooldown 0). No player is built: it engages whoever damages it.
    /// </summary>
    static class Enemies
    {
        public static Enemy Enemy(GameObject parent, string name, Vector3 position, params EnemyAttackData[] attacks)
        {
            var go = Level.Make(name, parent.transform, position, Level.Layer("Enemy"));
            var body = Level.Add<CapsuleCollider>(go, ("center", new Vector3(0f, 1f, 0f)));
            var awareness = Level.Add<SphereCollider>(go);
            var fightData = FightData(100, 0, 0f);
            var data = Level.Asset<EnemyData>(name + "Data",
                ("m_FightLogicData", fightData),
                ("m_MoveSpeed", 0f),
                ("m_AttackCooldownMin", 0f),
                ("m_AttackCooldownMax", 0f));
            var fightLogic = Level.Add<FightLogic>(go, ("m_Data", fightData));
            var hitbox = Level.Child(go, name + " Hitbox", new Vector3(0f, 1f, 0f), Level.Layer("Hitbox"));
            Level.Add<BoxCollider>(hitbox, ("size", new Vector3(1f, 2f, 1f)));
            Level.Add<Hitbox>(hitbox);
            var attackRoot = Level.Child(go, "AttackRoot", new Vector3(0f, 1.5f, 0f));
            var attackList = attacks.Select(a => Level.Add<EnemyAttack>(Level.Child(go, a.name), ("m_Data", a))).ToList();
            return Level.Add<Enemy>(go,
                ("m_Data", data),
                ("m_Collider", body),
                ("m_AwarenessTrigger", awareness),
                ("m_FightLogic", fightLogic),
                ("m_ModelRoot", Level.Child(go, "Model").transform),
                ("m_Animator", Level.Add<Animator>(go)),
                ("m_AudioSource", Level.Add<AudioSource>(go)),
                ("m_AudioSourceAttack", Level.Add<AudioSource>(go)),
                ("m_NavMeshAgent", Level.Add<NavMeshAgent>(go)),
                ("m_AttackRoot", attackRoot.transform),
                ("m_AttackList", attackList));
        }

        /// <summary>A hitscan attack of the given damage, ranges unset (0 to 0).</summary>
        public static EnemyAttackData Attack(string name, float damage, params (string field, object value)[] fields)
        {
            var data = Level.Asset<EnemyAttackData>(name, ("m_DamageData", Damage(damage)), ("m_PrepareAttackTime", 0.5f));
            foreach (var (field, value) in fields) Level.Set(data, field, value);
            return data;
        }

        /// <summary>
        /// A projectile prefab as the enemy's ProjectileData names it: a small kinematic trigger
        /// with model, audio, light, FightLogic and hitbox. It is on the Enemy layer, the layer
        /// whose colliders (the enemy's own body and awareness sphere) it must fly through.
        /// </summary>
        public static ProjectileData Projectile(string name, float speed)
        {
            var prefab = Level.Prefab(name, Level.Layer("Enemy"));
            var collider = Level.Add<SphereCollider>(prefab, ("radius", 0.1f), ("m_IsTrigger", true));
            Level.Add<Rigidbody>(prefab, ("isKinematic", true), ("useGravity", false));
            var hitboxObject = Level.Child(prefab, "Hitbox", layer: Level.Layer("Hitbox"));
            Level.Add<SphereCollider>(hitboxObject, ("radius", 0.1f));
            var projectile = Level.Add<Projectile>(prefab,
                ("m_ModelRoot", Level.Child(prefab, "Model").transform),
                ("m_AudioSource", Level.Add<AudioSource>(prefab)),
                ("m_Light", Level.Add<Light>(prefab)),
                ("m_Collider", collider),
                ("m_FightLogic", Level.Add<FightLogic>(prefab, ("m_Data", FightData(1, 0, 0f)))),
                ("m_Hitbox", Level.Add<Hitbox>(hitboxObject)));
            return Level.Asset<ProjectileData>(name + "Data", ("m_Speed", speed), ("m_Lifetime", 3f), ("m_ProjectilePrefab", projectile));
        }

        /// <summary>
        /// The game controller that holds the settings asset the attacks read the difficulty from.
        /// Its behaviour stays disabled: enabling it hooks the player's death, and no player is built.
        /// </summary>
        public static GameController GameController(GameObject parent, GameDifficultyType difficulty)
        {
            var settings = Level.Asset<GameSettingsSO>("GameSettings", ("m_Difficulty", difficulty));
            var controller = Level.Add<GameController>(Level.Make("GameController", parent.transform), ("m_GameSettings", settings));
            controller.enabled = false;
            return controller;
        }
    }
}
