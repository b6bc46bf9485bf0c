using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Does the engine's part: starts the game server's stand-in, builds scene 0, pumps frames and
    /// reads the player's input as typed lines:
    ///   click &lt;object name&gt;          the Button (or Toggle) of that name is clicked
    ///   call &lt;Type&gt;.&lt;Method&gt; [args]  what a scene-bound button or animation event would call
    ///                              (on the live object, or the one the type's Instance makes);
    ///                              a component argument is the live one of that object name;
    ///                              a public field's name reads it
    ///   add &lt;Type&gt;                an object holding that component joins the scene (a tool's scene)
    ///   key &lt;KeyCode&gt;               a key goes down (Escape is the back button)
    ///   touch &lt;object name&gt; [dx dy] a finger goes down on that object, moves by dx, dy (world
    ///                              units) and lifts, a frame each
    ///   frames &lt;n&gt;                 n frames pass (60 frames = one second)
    ///   wait &lt;seconds&gt;            that many seconds of the real clock pass, 60 frames each (the
    ///                              game's clock, as a tournament's end, is the real one)
    ///   show                       the active canvases and their visible texts
    ///   quit
    /// Options: --offline (no internet), --verbose (the game's log on stderr). The server stand-in
    /// is started here unless the setting CASINO_SERVER_URL names a server already; it keeps its
    /// data in server.json in the data folder.
    /// </summary>
    public static class Program
    {
        private const int c_framesPerCommand = 60;

        public static int Main(string[] p_args)
        {
            bool offline = p_args.Contains("--offline");
            EngineLoop.Log = p_args.Contains("--verbose") ? Console.Error : TextWriter.Null;
            GameServer.GameServer server = null;
            if (offline) Environment.SetEnvironmentVariable("CASINO_OFFLINE", "1");
            else if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("CASINO_SERVER_URL")))
            {
                server = GameServer.GameServer.Start(0, null, Path.Combine(Application.persistentDataPath, "server.json"));
                Environment.SetEnvironmentVariable("CASINO_SERVER_URL", server.BaseUrl);
            }
            EngineLoop.SceneBuilder = BootScene.Build;
            EngineLoop.Boot(0);
            Pump(600);
            Show();
            string line;
            while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    if (!Run(words)) break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("  " + (e.InnerException ?? e).Message);
                }
            }
            EngineLoop.Quit();
            server?.Dispose();
            return 0;
        }

        private static bool Run(string[] p_words)
        {
            switch (p_words[0])
            {
                case "quit": return false;
                case "show": Show(); return true;
                case "frames": Pump(int.Parse(p_words[1])); return true;
                case "wait": Wait(int.Parse(p_words[1])); return true;
                case "key":
                    Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), p_words[1], true));
                    break;
                case "click": Click(string.Join(" ", p_words.Skip(1))); break;
                case "touch": Touch(p_words[1], p_words.Skip(2).Select(w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)).ToArray()); break;
                case "call": Call(p_words[1], p_words.Skip(2).ToArray()); break;
                case "add": Add(p_words[1]); break;
                default: Console.WriteLine("  unknown command"); return true;
            }
            Pump(c_framesPerCommand);
            return true;
        }

        /// <summary>Frames pass; real time passes too while a web request is waited on.</summary>
        private static void Pump(int p_frames)
        {
            EngineLoop.RunUntil(() => EngineLoop.QuitRequested, p_frames);
        }

        /// <summary>Frames pass at the real clock's pace, a second's frames each second.</summary>
        private static void Wait(int p_seconds)
        {
            DateTime start = DateTime.Now;
            for (int second = 1; second <= p_seconds && !EngineLoop.QuitRequested; second++)
            {
                Pump(60);
                TimeSpan ahead = start.AddSeconds(second) - DateTime.Now;
                if (ahead > TimeSpan.Zero) System.Threading.Thread.Sleep(ahead);
            }
        }

        private static void Click(string p_name)
        {
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == p_name && b.IsInteractable());
            Toggle toggle = button != null ? null : Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == p_name && t.IsActive() && t.IsInteractable());
            if (button == null && toggle == null) throw new ArgumentException("no active button named " + p_name);
            if (toggle != null) toggle.OnPointerClick(null);
            else button.onClick.Invoke();
        }

        private static void Touch(string p_name, float[] p_move)
        {
            Transform target = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == p_name)
                ?? throw new ArgumentException("no active object named " + p_name);
            Vector3 from = Camera.main.WorldToScreenPoint(target.position);
            Vector3 to = Camera.main.WorldToScreenPoint(target.position + (p_move.Length == 2 ? new Vector3(p_move[0], p_move[1], 0f) : Vector3.zero));
            Input.PressTouch(from, TouchPhase.Began);
            Pump(1);
            Input.PressTouch(to, TouchPhase.Moved);
            Pump(1);
            Input.PressTouch(to, TouchPhase.Ended);
        }

        private static void Call(string p_target, string[] p_args)
        {
            int dot = p_target.LastIndexOf('.');
            string typeName = p_target.Substring(0, dot), methodName = p_target.Substring(dot + 1);
            Type type = typeof(GameLoader).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName)
                ?? throw new ArgumentException("no type " + typeName);
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == p_args.Length);
            // With no such method, a public field of that name (with no arguments) is read.
            FieldInfo field = method == null && p_args.Length == 0 ? type.GetField(methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public) : null;
            if (method == null && field == null) throw new ArgumentException("no method " + p_target + " taking " + p_args.Length + " arguments");
            MethodInfo exist = type.GetMethod("Exist", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy, Type.EmptyTypes);
            bool existed = exist == null || exist.Invoke(null, null) != null;
            object target = (method?.IsStatic ?? field.IsStatic) ? null : Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType)
                ?? type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)?.GetValue(null)
                ?? throw new ArgumentException("no live " + typeName);
            object result = field != null ? field.GetValue(target)
                : method.Invoke(target, method.GetParameters().Select((p, i) => Convert(p_args[i], p.ParameterType)).ToArray());
            // An overlay the call made and left closed was never on screen: no button of it was
            // there to press, so none is left behind (a hidden one would count as open).
            if (!existed && target is MonoBehaviour made && made != null && !made.gameObject.activeSelf) Object.Destroy(made.gameObject);
            if (field != null || method.ReturnType != typeof(void))
                Console.WriteLine("  = " + (result is System.Collections.ICollection items ? string.Join(", ", items.Cast<object>()) : result));
        }

        /// <summary>An object holding that component joins the scene, as a scene that held it would
        /// (a tool's scene, e.g. the SpinSimulator).</summary>
        private static void Add(string p_typeName)
        {
            Type type = typeof(GameLoader).Assembly.GetTypes().FirstOrDefault(t => t.Name == p_typeName && typeof(MonoBehaviour).IsAssignableFrom(t))
                ?? throw new ArgumentException("no component " + p_typeName);
            new GameObject(p_typeName).AddComponent(type);
        }

        private static object Convert(string p_value, Type p_type)
        {
            if (p_type.IsEnum) return Enum.Parse(p_type, p_value, true);
            if (typeof(Component).IsAssignableFrom(p_type))
                return Object.FindObjectsOfType<Component>().FirstOrDefault(c => p_type.IsInstanceOfType(c) && c.name == p_value)
                    ?? throw new ArgumentException("no live " + p_type.Name + " named " + p_value);
            return System.Convert.ChangeType(p_value, p_type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Prints each active canvas and the texts visible on it.</summary>
        private static void Show()
        {
            foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>())
            {
                if (canvas.transform.parent != null && canvas.transform.parent.GetComponentInParent<Canvas>() != null) continue;
                Console.WriteLine("[" + canvas.name + "]");
                foreach (Text text in canvas.GetComponentsInChildren<Text>())
                    if (!string.IsNullOrEmpty(text.text)) Console.WriteLine("  " + text.name + ": " + text.text);
                foreach (Button button in canvas.GetComponentsInChildren<Button>())
                    if (button.IsInteractable()) Console.WriteLine("  (button) " + button.name);
            }
        }
    }
}
