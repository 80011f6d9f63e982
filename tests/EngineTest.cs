using System;
using System.Linq;
using Example;
using FPS;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: a fresh engine with the project's settings. Tests run one at a time, since
    /// the engine is static.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            EngineHost.Reset();
            Level.Setup();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
        }

        /// <summary>Fails on any exception the engine logged while running the scripts.</summary>
        protected static void AssertNoExceptions()
        {
            var errors = EngineHost.Log.Where(l => l.type == LogType.Exception).Select(l => l.text).ToList();
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        /// <summary>An inactive root to build under; activate it once every field is set.</summary>
        protected static GameObject Root(string name = "Root")
        {
            var root = new GameObject(name);
            root.SetActive(false);
            return root;
        }

        /// <summary>Loads the start's level without its enemy (the spawner is switched off) and runs its first frame.</summary>
        protected static void LoadLevel()
        {
            Level.Load();
            GameObject.Find("EnemySpawner").SetActive(false);
            EngineHost.Step();
        }

        protected static FightLogic PlayerFightLogic => FPSPlayerController.Instance.FightLogic;

        /// <summary>Puts the player (the capsule's centre) at the position and runs a frame.</summary>
        protected static void MoveTo(Vector3 position)
        {
            FPSCharacterController.Instance.transform.position = position;
            EngineHost.Step();
        }

        /// <summary>Holds the key or button down for a frame, then up for a frame.</summary>
        protected static void Press(KeyCode key) => Press(down => EngineHost.SetKey(key, down));

        protected static void Press(string button) => Press(down => EngineHost.SetButton(button, down));

        static void Press(Action<bool> set)
        {
            set(true);
            EngineHost.Step();
            set(false);
            EngineHost.Step();
        }

        protected static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component => Level.Add<T>(go, fields);

        protected static T Set<T>(T target, string field, object value) => Level.Set(target, field, value);
    }
}
