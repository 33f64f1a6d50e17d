using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Does the engine's part for the game: builds the scene, runs the loop and turns typed lines
    /// into player input.
    /// </summary>
    public class Host
    {
        public const float FrameTime = 0.02f;
        public const string Help = "tap NAME | toggle NAME | slide NAME VALUE | pull F | hold S | wait S | online yes|no | state | quit";
        private readonly Options _options;
        private readonly PointerEventData _pointer = new PointerEventData(null);

        public Host(Options options) { _options = options; }

        /// <summary>A fresh run: nothing left of an earlier one, the scene built and woken.</summary>
        public Host Start()
        {
            Engine.Reset();
            IronSource.Reset();
            GameScene.Register(_options);
            SceneManager.Build(GameScene.Name);
            Engine.Frame(FrameTime);
            return this;
        }

        /// <summary>The object of that name, a shown one first; NAME#N is the N-th of that name
        /// (counted from 0), for clones such as the palette's toggles.</summary>
        public static T Find<T>(string name) where T : Component
        {
            int index = 0, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
            return Resources.FindObjectsOfTypeAll<T>().Where(c => c.name == name)
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).ElementAtOrDefault(index);
        }

        public static bool Shown(string name) => Find<Transform>(name)?.gameObject.activeInHierarchy == true;

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>Runs one input line; false once the line is quit.</summary>
        public bool Execute(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try { return Run(words[0], words.Skip(1).ToArray()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // A missing or unreadable number is answered as an unknown command is.
                Console.WriteLine(Help);
                return true;
            }
            catch (Exception e)
            {
                // The engine logs an exception of an input handler and goes on.
                Debug.LogError(e);
                return true;
            }
        }

        private bool Run(string command, string[] words)
        {
            string arg = string.Join(" ", words);
            switch (command)
            {
                case "tap": Tap(arg); break;
                case "toggle":
                    var toggle = Find<Toggle>(arg);
                    if (toggle != null && toggle.gameObject.activeInHierarchy) toggle.isOn = !toggle.isOn;
                    else Console.WriteLine("no toggle " + arg);
                    Engine.Frame(FrameTime);
                    break;
                case "slide":
                    var slider = Find<Slider>(words[0]);
                    if (slider != null) slider.value = Number(words[1]);
                    else Console.WriteLine("no slider " + words[0]);
                    Engine.Frame(FrameTime);
                    break;
                // The spring's handle takes the touch, and it is hidden until a level starts.
                case "pull" or "hold" when !Shown("Handle"): Console.WriteLine("the spring is not shown"); break;
                case "pull": Pull(Number(arg)); break;
                case "hold": Hold(Number(arg)); break;
                case "wait": Engine.Run(Number(arg), FrameTime); break;
                case "online":
                    Application.internetReachability = arg == "no" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "state": Console.WriteLine(State()); break;
                case "quit": PlayerPrefs.Save(); return false;
                default: Console.WriteLine(Help); break;
            }
            return true;
        }

        /// <summary>Clicks the active button of that name or label; an inactive or
        /// non-interactable button ignores the click.</summary>
        private static void Tap(string name)
        {
            var button = Find<Button>(name) is Button b && b.gameObject.activeInHierarchy ? b
                : Resources.FindObjectsOfTypeAll<Button>().FirstOrDefault(x => x.gameObject.activeInHierarchy && x.GetComponentInChildren<Text>()?.text == name);
            if (button == null || !button.gameObject.activeInHierarchy) Console.WriteLine("no button " + name + " shown");
            else if (button.interactable && button.enabled) button.onClick.Invoke();
            Engine.Frame(FrameTime);
        }

        /// <summary>Drags the spring handle to the pull fraction along the spring, then lets go.</summary>
        private void Pull(float fraction)
        {
            var input = InputManager.Instance;
            var camera = Camera.main;
            Vector3 rest = input.Configuration.SpringStartPosition, end = input.Configuration.SpringEndPosition;
            Input.mousePosition = camera.WorldToScreenPoint(rest);
            input.OnPointerDown(_pointer);
            input.OnBeginDrag(_pointer);
            for (int i = 1; i <= 10; i++)
            {
                Input.mousePosition = camera.WorldToScreenPoint(Vector3.Lerp(rest, end, fraction * i / 10));
                input.OnDrag(_pointer);
                Engine.Frame(FrameTime);
            }
            input.OnEndDrag(_pointer);
            input.OnPointerUp(_pointer);
            Engine.Frame(FrameTime);
        }

        /// <summary>Presses on the middle of the object for the given seconds.</summary>
        private void Hold(float seconds)
        {
            var input = InputManager.Instance;
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, 1.2f, 0));
            input.OnPointerDown(_pointer);
            Engine.Run(seconds, FrameTime);
            input.OnPointerUp(_pointer);
            Engine.Frame(FrameTime);
        }

        public static string State()
        {
            var game = GameManager.Instance;
            var part = game.CurrentPart;
            string sides = part == null ? "-" : $"{part.CountOfColorizable - part.ColorizeLeft()}/{part.CountOfColorizable}";
            var set = game.CurrentLevelSet;
            return $"state {PhasesManager.Instance.GameState} level {PhasesManager.Instance.Progress.CurrentLevelForView}"
                + $" part {game.PartCounter}/{(set == null ? 0 : set.PartsCount)} sides {sides} coins {game.CoinsCollected}"
                + $" screens {string.Join(",", GameScene.Screens.Where(Shown))}";
        }
    }
}
