// Stand-in for the Unity engine (UnityEngine.Input and KeyCode): keys, named buttons and axes that
// the host sets as its device, read by the scripts frame by frame; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> s_Buttons = new HashSet<string>();
        static HashSet<string> s_ButtonsBefore = new HashSet<string>();
        static readonly HashSet<string> s_ButtonsDown = new HashSet<string>();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static string s_Typed = "";
        static string s_InputString = "";

        #region Frame

        internal static void BeginFrame()
        {
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_Keys.Except(s_KeysBefore));
            s_ButtonsDown.Clear();
            s_ButtonsDown.UnionWith(s_Buttons.Except(s_ButtonsBefore));
            s_InputString = s_Typed;
            s_Typed = "";
        }

        internal static void EndFrame()
        {
            s_KeysBefore = new HashSet<KeyCode>(s_Keys);
            s_ButtonsBefore = new HashSet<string>(s_Buttons);
            s_InputString = "";
        }

        internal static void Reset()
        {
            foreach (var key in s_Axes.Keys.ToList()) s_Axes[key] = 0f;
            s_Buttons.Clear();
            s_ButtonsBefore.Clear();
            s_ButtonsDown.Clear();
            s_Keys.Clear();
            s_KeysBefore.Clear();
            s_KeysDown.Clear();
            s_Typed = "";
            s_InputString = "";
        }

        #endregion

        static float Axis(string axisName)
        {
            if (!s_Axes.TryGetValue(axisName, out float value))
            {
                throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
            return value;
        }

        /// <summary>
        /// The value the host set comes back at once, the same as GetAxisRaw. Unity instead smooths
        /// keyboard and button axes toward their value over a few frames.
        /// </summary>
        public static float GetAxis(string axisName) => Axis(axisName);

        public static float GetAxisRaw(string axisName) => Axis(axisName);

        public static bool GetButton(string buttonName) => Axis(buttonName) != 0f || s_Buttons.Contains(buttonName);

        public static bool GetKey(KeyCode key) => s_Keys.Contains(key);

        public static bool GetKeyDown(KeyCode key) => s_KeysDown.Contains(key);

        public static bool anyKey => s_Keys.Count > 0 || s_Buttons.Count > 0;

        public static bool anyKeyDown => s_KeysDown.Count > 0 || s_ButtonsDown.Count > 0;

        public static string inputString => s_InputString;
    }
}
