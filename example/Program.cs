using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: sets up the project, loads the level and runs the engine loop on the player's
    /// input, read as lines from standard input (see README). It prints what the player sees: every
    /// text on screen when it changes, and the log.
    /// </summary>
    public static class Program
    {
        const float FRAME = 0.02f;

        /// <summary>The text last printed for each text component shown in the last frame.</summary>
        static Dictionary<int, string> s_Shown = new Dictionary<int, string>();

        public static int Main()
        {
            Level.Setup();
            EngineHost.Logged += (type, text) => Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            Level.Load();

            string line = Console.In.ReadLine();
            if (line == null)
            {
                // No input: let the level run a little.
                Wait(2f);
                return 0;
            }
            for (; line != null && !EngineHost.QuitRequested; line = Console.In.ReadLine())
            {
                if (!Run(line.Trim())) break;
            }
            return 0;
        }

        /// <summary>Runs one input line; false for "quit".</summary>
        static bool Run(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words[0].ToLowerInvariant();
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (command)
            {
                case "quit":
                    return false;
                case "down":
                case "up":
                    Press(argument, command == "down");
                    break;
                case "tap":
                    if (Press(argument, true))
                    {
                        Step();
                        Press(argument, false);
                    }
                    break;
                case "axis":
                    Axis(argument);
                    break;
                case "type":
                    Type(argument);
                    break;
                case "wait":
                    if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
                    else Complain("wait: seconds expected: " + line);
                    break;
                default:
                    Complain("unknown command: " + line);
                    break;
            }
            return true;
        }

        /// <summary>A line the host could not take, after what was printed before it.</summary>
        static void Complain(string text)
        {
            Console.Out.Flush();
            Console.Error.WriteLine(text);
        }

        #region Input

        /// <summary>Holds or releases an input button (by its name) or a key (by its KeyCode name).</summary>
        static bool Press(string name, bool down)
        {
            string button = InputName(name);
            if (button != null)
            {
                EngineHost.SetButton(button, down);
                return true;
            }
            if (!char.IsDigit(name.FirstOrDefault()) && Enum.TryParse(name, true, out KeyCode key) && Enum.IsDefined(typeof(KeyCode), key))
            {
                EngineHost.SetKey(key, down);
                return true;
            }
            Complain("no such key or button: " + name);
            return false;
        }

        /// <summary>"Name value": the name may hold spaces; the value is the last word.</summary>
        static void Axis(string argument)
        {
            int split = argument.LastIndexOf(' ');
            string name = split > 0 ? InputName(argument.Substring(0, split).Trim()) : null;
            if (name != null && float.TryParse(argument.Substring(split + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                EngineHost.SetAxis(name, value);
            }
            else
            {
                Complain("axis: name and value expected: " + argument);
            }
        }

        /// <summary>The input button or axis of that name (in any case), or null.</summary>
        static string InputName(string name) => Level.Axes.FirstOrDefault(a => string.Equals(a, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Text typed into the focused input field (else into the game's typed input).</summary>
        static void Type(string text)
        {
            InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.isFocused);
            if (field != null) field.text = text;
            else EngineHost.Type(text);
        }

        #endregion

        #region Loop

        static void Wait(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FRAME));
            for (int i = 0; i < frames && !EngineHost.QuitRequested; i++) Step();
        }

        static void Step()
        {
            EngineHost.Step(FRAME);
            PrintTexts();
        }

        /// <summary>
        /// Prints each text on screen (on an active object) that changed or just came into view,
        /// without rich-text tags; empty texts are not printed.
        /// </summary>
        static void PrintTexts()
        {
            var texts = UnityEngine.Object.FindObjectsOfType<Text>().Select(t => (t.GetInstanceID(), t.name, t.text))
                .Concat(UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => (t.GetInstanceID(), t.name, t.text)));
            var shown = new Dictionary<int, string>();
            foreach (var (id, name, text) in texts)
            {
                string plain = Regex.Replace(text ?? "", "</?(color|b|i|size)(=[^>]*)?>", "").TrimEnd();
                shown[id] = plain;
                if (s_Shown.TryGetValue(id, out string before) && before == plain) continue;
                if (plain.Length > 0) Console.WriteLine("[" + name + "] " + plain.Replace("\n", "\n    "));
            }
            s_Shown = shown;
        }

        #endregion
    }
}
