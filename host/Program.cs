using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

namespace Host
{
    /// <summary>
    /// The start: plays the engine's part. It registers the scenes, loads the Menu, runs frames of
    /// 0.02 s and reads typed lines as the touch screen.
    /// </summary>
    public static class Program
    {
        public const float Frame = 0.02f;

        public static int Main(string[] args)
        {
            int at = Array.IndexOf(args, "--prefs");
            Launch(at >= 0 && at + 1 < args.Length ? args[at + 1] : null);
            string line;
            while ((line = Console.ReadLine()) != null)
                Run(line);
            return 0;
        }

        /// <summary>A launch of the game: a fresh engine, the scenes registered, the Menu loaded.</summary>
        public static void Launch(string prefsFile = null)
        {
            if (prefsFile != null) PlayerPrefs.FilePath = prefsFile;
            Engine.Reset();
            Prefabs.Clear();
            Scenes.Register();
            Engine.LoadScene("Menu");
            Wait(Frame);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Frame); i > 0; i--)
                Engine.Step(Frame);
        }

        /// <summary>The topmost live object of that name: the one built last, as the screen draws it last.</summary>
        public static GameObject Find(string name) => Engine.LiveObjects.LastOrDefault(o => o.name == name);

        public static bool Tap(string name)
        {
            var button = Engine.LiveObjects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).LastOrDefault(b => b != null);
            if (button == null || !button.enabled || !button.interactable) return false;
            try { button.onClick.Invoke(); }
            catch (Exception e) { Engine.Report(e); }
            return true;
        }

        /// <summary>Runs one typed line; every input but show is followed by one frame. False when the line is not taken.</summary>
        public static bool Run(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return false;
            string rest = string.Join(" ", words.Skip(1));
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "tap" when words.Length > 1:
                        if (Tap(rest)) break;
                        Console.WriteLine($"no button to tap: {rest}");
                        return false;
                    case "touch" when words.Length == 5:
                        Input.SetTouch(new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4)));
                        break;
                    case "release":
                        Input.ClearTouches();
                        break;
                    case "press" when words.Length > 1:
                        CrossPlatformInputManager.SetButtonDown(rest);
                        break;
                    case "slide" when words.Length == 3:
                        var slider = Find(words[1])?.GetComponent<Slider>();
                        if (slider == null)
                        {
                            Console.WriteLine($"no slider: {words[1]}");
                            return false;
                        }
                        slider.value = Number(2);
                        break;
                    case "wait" when words.Length == 2:
                        Wait(Number(1));
                        return true;
                    case "show":
                        Console.Write(Show());
                        return true;
                    default:
                        Console.WriteLine($"unknown input, skipped: {line}");
                        return false;
                }
            }
            catch (FormatException)
            {
                Console.WriteLine($"unknown input, skipped: {line}");
                return false;
            }
            string scene = Engine.SceneName;
            Wait(Frame);
            // A scene loads at the end of a frame; one more frame starts it, as the screen first shows it.
            if (Engine.SceneName != scene) Wait(Frame);
            return true;
        }

        /// <summary>The screen as text: each live text with its object's name, and each live object that has a collider, with its place.</summary>
        public static string Show()
        {
            var screen = new StringBuilder($"== {Engine.SceneName} ==\n");
            foreach (var o in Engine.LiveObjects)
            {
                var text = o.GetComponent<TextMeshProUGUI>();
                if (text != null && text.enabled) screen.AppendLine($"{o.name}: {text.text}");
            }
            foreach (var o in Engine.LiveObjects.Where(o => o.GetComponent<Collider2D>() != null))
                screen.AppendLine(FormattableString.Invariant($"{o.name} at ({o.transform.position.x:F2}, {o.transform.position.y:F2})"));
            return screen.ToString();
        }
    }
}
