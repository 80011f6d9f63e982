using System;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The start: sets up the project, loads the level and runs the engine loop on typed input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Level.Setup();
            EngineHost.Logged += (type, text) => Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Level.Load();
            EngineHost.Run(1f);
        }
    }
}
