/*
 * Holds the game's static event channels, grouped by topic into nested classes for game state,
 * weapons, pickups, spawning and combat, plus one enemy-state event on the outer class. A
 * publisher calls a static raise method such as PauseGame or _PickupEvent, which invokes every
 * handler subscribed to the matching event, and no instance of any class is needed. Because the
 * events are static, a subscription lasts for the whole run and holds on to its handler's object.
 * The shown subscribers therefore add handlers in OnEnable and remove them in OnDisable. Raise
 * methods written with ?.Invoke do nothing when no handler is subscribed.
 */
namespace FPS.Events
{
    public class EventManager
    {
        #region Game Variables

        #endregion Game Variables

        #region EventHandler - "framework" stuff

        public delegate void EventHandler();

        /// <summary>
        /// Signature of EnemyStateEvent below: the enemy whose state changed and its new state.
        /// </summary>
        public delegate void EnemyStateEventHandler(Enemy enemy, EnemyState enemyState);
        #endregion EventHandler - "framework" stuff

        #region Game Events

        public class GameEvents
        {
            /// <summary>
            /// GameEvents, SpawnEvents and CombatEvents each declare their own EventHandler, so
            /// inside them the name means that class's parameterless delegate, not the outer one.
            /// </summary>
            public delegate void EventHandler();
            public delegate void GameStateEventHandler(GameState state);
            public delegate void SecretEventHandler(SecretArea secret);

            public static event GameStateEventHandler SetGameStateEvent;
            /// <summary>
            /// Raises SetGameStateEvent; GameStateEventHandler listens to it and turns its listed
            /// components off for Paused and on for any other state.
            /// </summary>
            public static void _SetGameState(GameState state)
            {
                SetGameStateEvent(state);
            }


            public static event EventHandler PauseGameEvent;
            public static event EventHandler ResumeGameEvent;
            public static event SecretEventHandler SecretUnlockedEvent;
            public static event EventHandler EndMapEvent;

            public static void _EndMapEvent()
            {
                EndMapEvent?.Invoke();
            }

            public static void PauseGame()
            {
                PauseGameEvent?.Invoke();
            }

            public static void ResumeGame()
            {
                ResumeGameEvent.Invoke();
            }

            public static void SecretUnlocked(SecretArea secret)
            {
                SecretUnlockedEvent.Invoke(secret);
            }

        }
        #endregion Game Events

        #region GUN
        public class WeaponEvents
        {
            public delegate void WeaponEventHandler(Weapon weapon);
            public static event WeaponEventHandler PlayerWeaponFiredEvent;

            public static void _PlayerWeaponFiredEvent(Weapon weapon)
            {
                PlayerWeaponFiredEvent.Invoke(weapon);
            }

            public static event WeaponEventHandler PlayerWeaponSelected;

            public static void _PlayerWeaponSelected(Weapon weapon)
            {
                PlayerWeaponSelected?.Invoke(weapon);
            }
        }
        #endregion GUN

        #region PICKUPS
        public class PickupEvents
        {
            public delegate void PickupEventHandler(PickupData data);
            public static event PickupEventHandler PickupEvent;

            public static void _PickupEvent(PickupData data) // attention on static def (all variables and methods must be static)
            {
                PickupEvent?.Invoke(data);
            }

            /// <summary>
            /// Each pickup delegate below carries an int error code that defaults to 0, so callers
            /// may leave it out. GameLogEventHandler logs a message for 0 and, except for items,
            /// for 1; other codes produce no log.
            /// </summary>
            public delegate void HealhPickupEventHandler(HealthPickupData data, int error = 0);
            public static event HealhPickupEventHandler HealthPickupEvent;

            public delegate void ArmorPickupEventHandler(ArmorPickupData data, int error = 0);
            public static event ArmorPickupEventHandler ArmorPickupEvent;

            public delegate void WeaponPickupEventHandler(WeaponPickupData data, int error = 0);
            public static event WeaponPickupEventHandler WeaponPickupEvent;

            /// <summary>
            /// Unlike the other pickup delegates, ammo passes its AmmoPickupType apart from the
            /// data, and the log handler builds its message from both.
            /// </summary>
            public delegate void AmmoPickupEventHandler(AmmoPickupType type, AmmoPickupData data, int error = 0);
            public static event AmmoPickupEventHandler AmmoPickupEvent;

            public delegate void ItemPickupEventHandler(ItemPickupData data, int error = 0);
            public static event ItemPickupEventHandler ItemPickupEvent;



            /// <summary>
            /// Passes the error argument through unchanged, so a caller that omits it reports code
            /// 0.
            /// </summary>
            public static void _HealhPickupEvent(HealthPickupData data, int error = 0)
            {
                HealthPickupEvent.Invoke(data, error);
            }

            public static void _ArmorPickupEvent(ArmorPickupData data, int error = 0)
            {
                ArmorPickupEvent.Invoke(data, error);
            }

            public static void _WeaponPickupEvent(WeaponPickupData data, int error = 0)
            {
                WeaponPickupEvent.Invoke(data, error);
            }

            public static void _AmmoPickupEvent(AmmoPickupType type, AmmoPickupData data, int error = 0)
            {
                AmmoPickupEvent.Invoke(type, data, error);
            }

            public static void _ItemPickupEvent(ItemPickupData data, int error = 0)
            {
                ItemPickupEvent.Invoke(data, error);
            }
        }
        #endregion PICKUPS

        #region Spawn Events
        public class SpawnEvents
        {
            public delegate void EventHandler();
            public static event EventHandler EnemySpawnedEvent;

            /// <summary>
            /// Carries no details, so a listener cannot tell which enemy spawned.
            /// </summary>
            public static void InvokeEnemySpawnedEvent()
            {
                EnemySpawnedEvent?.Invoke();
            }

            public delegate void PickupSpawnEventHandler(PickupType pickupType);
            public static event PickupSpawnEventHandler PickupSpawnedEvent;

            /// <summary>
            /// Passes only the PickupType that appeared.
            /// </summary>
            public static void InvokePickupSpawnedEvent(PickupType pickupType)
            {
                PickupSpawnedEvent?.Invoke(pickupType);
            }
        }
        #endregion Spawn Events

        #region Combat Events
        public class CombatEvents
        {
            public delegate void EventHandler();
            public static event EventHandler EnemyKilledEvent;

            public static void InvokeEnemyKilledEvent()
            {
                EnemyKilledEvent?.Invoke();
            }
        }
        #endregion Combat Events

        /// <summary>
        /// Declared on EventManager itself rather than in a nested class, and uses the outer
        /// EnemyStateEventHandler delegate.
        /// </summary>
        public static event EnemyStateEventHandler EnemyStateEvent;

        public static void _EnemyStateEvent(Enemy enemy, EnemyState enemyState)
        {
            EnemyStateEvent?.Invoke(enemy, enemyState);
        }
    }
}
