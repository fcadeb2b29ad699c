// The host: does the engine's part for the game's scripts. It builds the scenes (Scenes.cs), runs
// frames, and reads the player's commands from standard input, one a line; after each command it
// prints what changed on screen and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Program
    {
        static List<string> s_Screen = new List<string>();

        public static int Main(string[] args)
        {
            Start();
            Flush(false);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
                Flush(line == "screen");
            }
            if (Engine.QuitRequested) Console.WriteLine("The game quit.");
            return 0;
        }

        /// <summary>Starts the game as the engine would: scene 0, then its first frame.</summary>
        public static void Start()
        {
            Engine.Reset();
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene(0);
            Frame();
        }

        public static void Frame()
        {
            Engine.Step();
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Ceiling(seconds / Engine.FrameTime); i < n && !Engine.QuitRequested; i++) Frame();
        }

        public static void Run(string line)
        {
            var parts = line.Split(' ', 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return;
                case "key":
                case "button": Input.Press(arg); Frame(); return;
                case "axis":
                    var axis = arg.Split(' ');
                    Input.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture)); Frame(); return;
                case "gamepad": Input.GamepadConnected = arg == "on"; Frame(); return;
                case "objects": foreach (var o in WorldObjects(arg)) Console.WriteLine(o); return;
                case "tap":
                    Physics.PointerTarget = FindWorldObject(arg) ?? throw new ArgumentException("no object " + arg);
                    Input.Press("mouse0"); Frame(); Input.Release("mouse0"); Frame(); Physics.PointerTarget = null; return;
                case "click":
                case "set":
                    Call(parts[0] == "set", arg); Frame(); return;
                case "screen": return;
                default: throw new ArgumentException("unknown command " + parts[0]);
            }
        }

        /// <summary>
        /// click TYPE.METHOD [LABEL]: calls the public method on the active instance of TYPE (the
        /// one showing LABEL in one of its Texts, or as its icon, "(IconName)", when given); set
        /// TYPE.METHOD VALUE calls it with VALUE (no VALUE: an input field's empty text).
        /// </summary>
        static void Call(bool withValue, string arg)
        {
            var words = arg.Split(' ', 2);
            var dot = words[0].LastIndexOf('.');
            var typeName = words[0].Substring(0, dot);
            var methodName = words[0].Substring(dot + 1);
            var rest = words.Length > 1 ? words[1] : null;
            var targets = Object.FindObjectsOfType<MonoBehaviour>().Where(m => (m.GetType().Name == typeName || m.GetType().FullName == typeName) && !OffScreen(m)).ToList();
            if (!withValue && rest != null)
                targets = targets.Where(t => t.GetComponentsInChildren<Text>().Any(x => x.text != null && x.text.Trim() == rest.Trim())
                    || t.GetComponentsInChildren<Image>().Any(i => Owner(i) == t && Icon(i) == rest.Trim())).ToList();
            var target = targets.FirstOrDefault() ?? throw new ArgumentException($"no active {typeName}{(rest != null && !withValue ? " showing " + rest : "")}");
            var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (withValue ? 1 : 0))
                ?? throw new ArgumentException($"no method {methodName} on {typeName}");
            object[] values = null;
            if (withValue)
            {
                var type = method.GetParameters()[0].ParameterType;
                values = new[] { type == typeof(string) ? rest ?? "" : type.IsEnum ? Enum.Parse(type, rest) : Convert.ChangeType(rest == "on" ? "true" : rest == "off" ? "false" : rest, type, CultureInfo.InvariantCulture) };
                SetControl(target, methodName, values[0]);
            }
            try { method.Invoke(target, values); }
            catch (TargetInvocationException e) { Engine.ReportException(e.InnerException); }
        }

        /// <summary>
        /// The control the player changes takes the value before it calls METHOD, as in the engine
        /// (the game may read it back): the target's one control of the value's kind, or the one
        /// named like the method (VolumeSlider for VolumeChanged). One the player cannot use
        /// (not interactable) takes nothing, and nothing is called.
        /// </summary>
        static void SetControl(MonoBehaviour target, string method, object value)
        {
            var kind = value is bool ? typeof(Toggle) : value is float ? typeof(Slider) : value is int ? typeof(Dropdown) : value is string ? typeof(InputField) : null;
            var controls = target.GetType().GetFields().Where(f => f.FieldType == kind && f.GetValue(target) != null).ToList();
            var field = controls.Count == 1 ? controls[0] : controls.FirstOrDefault(f => method.Contains(f.Name.Replace(kind.Name, "")));
            var control = (Selectable)field?.GetValue(target);
            if (control != null && !control.interactable) throw new ArgumentException($"{field.Name} cannot be changed now");
            if (control is Toggle toggle) toggle.isOn = (bool)value;
            else if (control is Slider slider) slider.value = (float)value;
            else if (control is Dropdown dropdown) dropdown.value = (int)value;
            else if (control is InputField input) input.text = (string)value;
        }

        /// <summary>
        /// A dialog or a message slides off screen when the game sets its animator's IsShowing to
        /// false (a message is off screen until it is first shown); its objects stay in the scene.
        /// </summary>
        static bool OffScreen(MonoBehaviour owner) =>
            owner is Assets.MenuItems.Dialogs.DialogScript dialog ? !dialog.DialogAnimator.GetBool("IsShowing")
            : owner is Assets.Instructions.InformationMessageScript message && !message.InformationMessageAnimator.GetBool("IsShowing");

        static bool IsUi(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (t is RectTransform || t.GetComponents<Canvas>().Length > 0 || t.GetComponents<Graphic>().Length > 0) return true;
            return false;
        }

        public static IEnumerable<GameObject> WorldGameObjects(string name) =>
            Object.FindObjectsOfType<GameObject>().Where(g => !IsUi(g) && (name == "" || g.name == name));

        static IEnumerable<string> WorldObjects(string name) =>
            WorldGameObjects(name).Select(g => $"{g.name} {g.transform.position}");

        /// <summary>
        /// The object of that name, or the one a line of `objects` names (name and position); a *
        /// in the name stands for any text (Car*Prefab(Clone): the first car, whatever its kind).
        /// </summary>
        static GameObject FindWorldObject(string name) => WorldGameObjects("").FirstOrDefault(g => g.name == name || $"{g.name} {g.transform.position}" == name
            || name.Contains('*') && Regex.IsMatch(g.name, "^" + Regex.Escape(name).Replace("\\*", ".*") + "$"));

        /// <summary>
        /// What is on screen, under the game script that owns it, each owner's lines together (owners
        /// in the order they first show): its active Texts with text, its icon if it is an icon-only
        /// button, the colours the game gave its images, and its controls' values.
        /// </summary>
        public static List<string> Screen()
        {
            var lines = new List<(MonoBehaviour owner, string line)>();
            foreach (var text in Object.FindObjectsOfType<Text>()) // a dialog's rows are under their own script (a leaderboard's entries)
                if (!string.IsNullOrWhiteSpace(text.text) && !Hidden(text)) lines.Add((Owner(text), text.text.Replace("\n", " / ")));
            // A button that shows only an icon (a child menu item, a HUD button) shows its icon's name.
            var images = Object.FindObjectsOfType<Image>();
            foreach (var image in images)
            {
                var owner = Owner(image);
                if (image.sprite != null && owner != null && !OffScreen(owner) && !owner.GetComponentsInChildren<Text>().Any(x => !string.IsNullOrWhiteSpace(x.text)))
                    lines.Add((owner, Icon(image)));
            }
            // "VolumeSlider: 0.4", "BackgroundImage: green": an image's colour when the game set one, a control's value.
            var values = images.Select(i => ((Component)i, Colour(i.color)))
                .Concat(Object.FindObjectsOfType<Selectable>().Select(c => ((Component)c, Value(c))));
            foreach (var (c, value) in values)
                if (value != null && Owner(c) is { } owner && !Hidden(c)) lines.Add((owner, $"{c.name}: {value}"));
            return lines.GroupBy(l => l.owner).SelectMany(g => g.Select(l => $"[{g.Key?.GetType().Name ?? "-"}] {l.line}")).ToList();
        }

        /// <summary>On a dialog or message that is off screen, up its parents.</summary>
        static bool Hidden(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponents<MonoBehaviour>().Any(OffScreen)) return true;
            return false;
        }

        static string Value(Selectable c) => c switch
        {
            Slider slider => slider.value.ToString(CultureInfo.InvariantCulture),
            Toggle toggle => toggle.isOn ? "on" : "off",
            Dropdown dropdown => dropdown.options.ElementAtOrDefault(dropdown.value)?.text ?? dropdown.value.ToString(CultureInfo.InvariantCulture),
            InputField input => input.text,
            _ => null,
        };

        /// <summary>A colour as a word: grey, white or black when it has little saturation, else the nearest hue; null for opaque white (unset).</summary>
        static string Colour(Color c)
        {
            float r = Mathf.Clamp01(c.r), g = Mathf.Clamp01(c.g), b = Mathf.Clamp01(c.b), min = Math.Min(r, Math.Min(g, b)), max = Math.Max(r, Math.Max(g, b)), d = max - min;
            if (min == 1 && Mathf.Clamp01(c.a) == 1) return null;
            if (d <= 0.25f * max) return max < 0.2f ? "black" : max > 0.8f ? "white" : "grey";
            var hue = max == r ? (g - b) / d : max == g ? 2 + (b - r) / d : 4 + (r - g) / d;
            return new[] { "red", "yellow", "green", "cyan", "blue", "magenta" }[((int)Math.Round(hue) + 6) % 6];
        }

        /// <summary>The game script an object on screen belongs to: the nearest one up its parents.</summary>
        static MonoBehaviour Owner(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                foreach (var m in t.GetComponents<MonoBehaviour>())
                    if (m.GetType().Assembly != typeof(Text).Assembly && m.GetType().Assembly.GetName().Name != "Plugins") return m;
            return null;
        }

        /// <summary>An icon as the player sees it: its sprite's name in brackets, "(UpArrow)".</summary>
        static string Icon(Image image) => "(" + image.sprite?.name.Replace("(Clone)", "") + ")";

        static void Flush(bool all)
        {
            var screen = Screen();
            foreach (var l in all ? screen : screen.Except(s_Screen)) Console.WriteLine((all ? "  " : "+ ") + l);
            if (!all) foreach (var l in s_Screen.Except(screen)) Console.WriteLine("- " + l);
            s_Screen = screen;
            foreach (var g in Engine.Log.GroupBy(l => l)) Console.WriteLine("log: " + g.Key + (g.Count() > 1 ? $" (x{g.Count()})" : ""));
            Engine.Log.Clear();
        }
    }
}
