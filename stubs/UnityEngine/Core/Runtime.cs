// Stand-in for the Unity engine (Time, Application, QualitySettings, Debug, Resources, LayerMask, scene
// loading and the serialization attributes), written plainly for the scripts to run outside Unity; not
// Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;

        public static float time => s_Time;

        public static float deltaTime => s_DeltaTime;

        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static bool isPlaying => true;

        /// <summary>Ends the run: the host stops its loop when it sees this.</summary>
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write(LogType.Log, message);

        public static void LogWarning(object message) => EngineHost.Write(LogType.Warning, message);

        public static void LogError(object message) => EngineHost.Write(LogType.Error, message);

        public static void LogException(Exception exception) => EngineHost.Write(LogType.Exception, exception);

        /// <summary>
        /// DrawRay and DrawLine draw nothing in this stub, while in Unity they draw the line in the
        /// editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> s_Assets = new List<(string, Object)>();

        /// <summary>Every asset the host put under the path (or below it) that is a T.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = path.TrimEnd('/');
            return s_Assets.Where(a => a.path == dir || a.path.StartsWith(dir + "/")).Select(a => a.asset).OfType<T>().ToArray();
        }
    }

    public struct LayerMask
    {
        internal static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static string s_Active = "";
        static string s_Pending;

        public static Scene GetActiveScene() => new Scene { name = s_Active };

        /// <summary>Loads the scene at the end of this frame, ending every object of the current one first.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_Pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (s_Pending == null) return;
            string name = s_Pending;
            s_Pending = null;
            LoadNow(name);
        }

        internal static void LoadNow(string sceneName)
        {
            Engine.Clear(false);
            s_Active = sceneName;
            s_Builders[sceneName]();
        }

        internal static void Reset()
        {
            s_Builders.Clear();
            s_Active = "";
            s_Pending = null;
        }
    }
}
