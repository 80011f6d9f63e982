using System;
using System.Linq;
using Example;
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

        protected static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component => Level.Add<T>(go, fields);

        protected static T Set<T>(T target, string field, object value) => Level.Set(target, field, value);
    }
}
