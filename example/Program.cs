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
    /// text and control on screen when it changes, and the log.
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
                case "click":
                    Click(argument);
                    break;
                case "set":
                    SetControl(argument);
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

        /// <summary>Clicks the button of that name (in any case) that can be clicked.</summary>
        static void Click(string name)
        {
            Button button = Control<Button>(name);
            if (button != null) button.onClick.Invoke();
            else Complain("no button to click: " + name);
        }

        /// <summary>"Name value": sets the slider's value or the toggle (on/off) of that name (the value is the last word).</summary>
        static void SetControl(string argument)
        {
            int split = argument.LastIndexOf(' ');
            string name = split > 0 ? argument.Substring(0, split).Trim() : argument;
            string value = split > 0 ? argument.Substring(split + 1).ToLowerInvariant() : "";
            Slider slider = Control<Slider>(name);
            Toggle toggle = Control<Toggle>(name);
            if (slider == null && toggle == null) Complain("no slider or toggle to set: " + name);
            else if (slider != null && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) slider.value = number;
            else if (toggle != null && (value == "on" || value == "off")) toggle.isOn = value == "on";
            else Complain("set: " + (slider != null ? "a number" : "on or off") + " expected: " + argument);
        }

        /// <summary>The active and enabled control of that name that is on screen and whose canvas groups let it be used.</summary>
        static T Control<T>(string name) where T : Behaviour => UnityEngine.Object.FindObjectsOfType<T>()
            .FirstOrDefault(c => string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase) && c.isActiveAndEnabled && OnScreen(c, true));

        /// <summary>
        /// False under a canvas group whose alpha is 0 (the start shows nothing of it); for a control,
        /// also under one that is not interactable or blocks no raycasts.
        /// </summary>
        static bool OnScreen(Component c, bool control = false)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && (group.alpha <= 0f || control && !(group.interactable && group.blocksRaycasts))) return false;
            }
            return true;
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
        /// Prints each text on screen (on an active object, not under a canvas group whose alpha is
        /// 0) that changed or just came into view, without rich-text tags, and so each slider's value
        /// and toggle's state (on/off); empty texts are not printed.
        /// </summary>
        static void PrintTexts()
        {
            var texts = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => OnScreen(t)).Select(t => (t.GetInstanceID(), t.name, t.text))
                .Concat(UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => (t.GetInstanceID(), t.name, t.text)))
                .Concat(UnityEngine.Object.FindObjectsOfType<Slider>().Where(s => OnScreen(s))
                    .Select(s => (s.GetInstanceID(), s.name, s.value.ToString("0.##", CultureInfo.InvariantCulture))))
                .Concat(UnityEngine.Object.FindObjectsOfType<Toggle>().Where(t => OnScreen(t)).Select(t => (t.GetInstanceID(), t.name, t.isOn ? "on" : "off")));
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
