/// <summary>
/// Declares the project's shared enumerations, grouped by namespace. The global ones cover enemies,
/// character movement states, languages and teleport marker icons. The others cover input actions,
/// trigger translation, enemy and weapon states, difficulty, game state, projectile homing,
/// surfaces, fight-logic events and pivots. Every member has an explicit value, so stored or
/// serialized numbers stay the same if members are reordered.
/// </summary>
public enum ASS
{
    Current = 0,
    AS_16_9 = 1,
    AS_4_3 = 2,
    AS_5_4 = 3,
}

public enum EnemyType
{
    Zombie = 0,
    Soldier = 1,
    HeavySoldier = 2,
    Demon = 3,
    AutoCannon = 4,
    Harvester = 5,
    SentryBot = 6,
    Tick = 7,
}

public enum FPSCharacterState
{
    Default = 0,
    Running = 1,
    Walking = 2,
    Crouching = 3,
    Swimming = 4,
    Diving = 5,
    Climbing = 6,
}

public enum LanguageType
{
    DE = 0,
    FR = 1,
    EN = 2,
}

public enum VRTeleportMarkerIconType
{
    Normal = 0,
    Pressed = 1,
}

namespace QUARILOR.InputSystem
{
    public enum InputActionType
    {
        /// <summary>
        /// A default-initialized field reads as None rather than as a real action.
        /// </summary>
        None = 0,
        Crouch = 1,
        Walk = 2,
        Jump = 3,
        Fire = 4,
        AltFire = 5,
        Reload = 6,
        Flashlight = 7,
        Menu = 8,
        Interact = 9,
        CycleWeapon = 10,
        NightVision = 11,
    }
}

namespace QUARILOR.TriggerSystem
{
    public enum TranslationType
    {
        Translate = 0,
        ExactPosition = 1,
    }
}

namespace FPS
{
    public enum EnemyAttackState
    {
        Ready = 0,
        Preparing = 1,
        Attacking = 2,
        Cooldown = 3,
    }

    public enum EnemyAttackType
    {
        Hitscan = 0,
        Projectile = 1,
    }

    public enum EnemyState
    {
        /// <summary>
        /// Zero maps to Undefined, so an unset state field is never mistaken for Idle.
        /// </summary>
        Undefined = 0,
        Idle = 1,
        Evaluating = 2,
        Engaging = 3,
        Searching = 4,
        PrepareAttack = 5,
        Attack = 6,
        Pain = 7,
        Stunned = 8,
        Dead = 9,
    }

    public enum GameDifficultyType
    {
        /// <summary>
        /// Values rise from the easiest to the hardest setting.
        /// </summary>
        VeryEasy = 0,
        Easy = 1,
        Normal = 2,
        Hard = 3,
        Nightmare = 4,
        I_CAN_PLAY_THE_MUSIC = 5,
    }

    public enum GameState
    {
        Running = 0,
        Paused = 1,
    }

    public enum ProjectileHomingType
    {
        Linear = 0,
        ExpToDistance = 1,
    }

    public enum SurfaceType
    {
        /// <summary>
        /// Values are spaced in groups of ten (10s, 20s, 30s), leaving gaps such as 12 to 19 free
        /// within each group.
        /// </summary>
        Default = 0,
        Metal = 10,
        Plastic = 11,
        Water = 20,
        Acid = 21,
        Lava = 22,
        Flesh = 30,
        Electricity = 31,
        Fallout = 32,
    }

    public enum WeaponScanType
    {
        Hitscan = 0,
        Projectile = 1,
        Melee = 2,
    }

    public enum WeaponSpreadProjectionType
    {
        View = 0,
        Target = 1,
    }

    /// <summary>
    /// The numeric order follows the weapon cycle from firing to reloading, but no code
    /// depends on that order.
    /// </summary>
    public enum WeaponState
    {
        Ready = 0,
        Shooting = 1,
        ShootingWarmup = 2,
        ShootingCooldown = 3,
        BeginReloading = 4,
        Reloading = 5,
        Cocking = 6,
    }
}

namespace FPS.TriggersNew
{
    [System.Serializable]
    public enum TriggerHandlerActionType
    {
        Transform = 0,
    }
}

namespace FPS._FightLogic.Handler
{
    public enum FightLogicEventType
    {
        OnDamageTaken = 0,
        OnDeath = 1,
    }

    /// <summary>
    /// This selects which object supplies data to a fight-logic handler: This or Hitbox.
    /// </summary>
    public enum FightLogicHandlerDataSource
    {
        This = 0,
        Hitbox = 1,
    }
}

namespace GoogleSheetsForUnity
{
    public enum Languages
    {
        english = 0,
        spanish = 1,
    }
}

namespace O3DWB
{
    public enum Pivot
    {
        Center = 0,
        BottomCenter = 1,
    }
}
