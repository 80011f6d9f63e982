// Stand-in for the Unity engine's host side (not an engine API): what the editor and player do
// around the scripts — project settings, prefab assets, the frame loop, the input device, scene
// registration, resources and the console. The start (example/) and the tests drive the engine
// through this class.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Every line written through Debug since the last reset.</summary>
        public static readonly List<(LogType type, string text)> Log = new List<(LogType, string)>();

        /// <summary>Raised for every line written through Debug.</summary>
        public static event Action<LogType, string> Logged;

        internal static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Log.Add((type, text));
            Logged?.Invoke(type, text);
        }

        /// <summary>Ends every object and asset and clears time, input and logs (between tests).</summary>
        public static void Reset()
        {
            Engine.Clear(true);
            SceneManager.Reset();
            Resources.s_Assets.Clear();
            Input.Reset();
            Physics.Reset();
            Time.s_Time = 0f;
            Time.s_DeltaTime = 0f;
            Engine.s_Frame = 0;
            Log.Clear();
            Logged = null;
            QuitRequested = false;
            Random.InitState(1);
        }

        #region Loop

        /// <summary>Runs one frame.</summary>
        public static void Step(float deltaTime = 0.02f) => Engine.Step(deltaTime);

        /// <summary>Runs frames of deltaTime until the given time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / deltaTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Engine.Step(deltaTime);
        }

        #endregion

        #region Project settings and assets

        public static void SetLayerName(int layer, string name) => LayerMask.s_Names[layer] = name;

        /// <summary>A prefab: an object outside the scene that gets no messages until it is copied.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, true, true);

        /// <summary>Puts an asset under a Resources path, for Resources.LoadAll.</summary>
        public static void AddResource(string path, Object asset) => Resources.s_Assets.Add((path.TrimEnd('/'), asset));

        /// <summary>Registers how a scene is built, for SceneManager.LoadScene.</summary>
        public static void RegisterScene(string name, Action build) => SceneManager.s_Builders[name] = build;

        /// <summary>Loads a registered scene at once.</summary>
        public static void LoadScene(string name) => SceneManager.LoadNow(name);

        #endregion

        #region Input device

        /// <summary>Sets up a named input axis or button (the engine's input settings).</summary>
        public static void DefineAxis(string name) => Input.s_Axes[name] = 0f;

        public static void SetAxis(string name, float value) => Input.s_Axes[name] = value;

        /// <summary>Holds or releases a named button; a held button reads 1 as an axis.</summary>
        public static void SetButton(string name, bool down)
        {
            Input.s_Axes[name] = down ? 1f : 0f;
            if (down) Input.s_Buttons.Add(name);
            else Input.s_Buttons.Remove(name);
        }

        /// <summary>Holds or releases a key; pressing a printable key types its character.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && Input.s_Keys.Add(key))
            {
                if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) Input.s_Typed += (char)('0' + (key - KeyCode.Alpha0));
                else if (key >= KeyCode.A && key <= KeyCode.Z) Input.s_Typed += (char)('a' + (key - KeyCode.A));
                else if (key == KeyCode.Space || key == KeyCode.Comma || key == KeyCode.Minus || key == KeyCode.Period || key == KeyCode.Slash)
                {
                    Input.s_Typed += (char)(int)key;
                }
            }
            else if (!down)
            {
                Input.s_Keys.Remove(key);
            }
        }

        /// <summary>Text typed during the next frame (Input.inputString).</summary>
        public static void Type(string text) => Input.s_Typed += text;

        #endregion
    }
}
