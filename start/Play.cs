// The user's part of a run: actions one a line (click, tap, type, wait...), each played between frames through the
// engine stand-in's input, and the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Start
{
    public static class Play
    {
        public const float FrameTime = 1f / 30f;
        // How long wait-for waits before it gives up.
        public static int waitLimit = 600;

        public static IEnumerable<string> Load(string file)
        {
            return file == "-" ? ReadAll(Console.In) : File.ReadAllLines(file);
        }

        static IEnumerable<string> ReadAll(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
                yield return line;
        }

        /// <summary>
        /// Plays the actions in order; one whose target isn't there says so in a line and the play goes on.
        /// Stops at quit or when the game quits.
        /// </summary>
        public static void Run(IEnumerable<string> lines)
        {
            foreach (string raw in lines)
            {
                if (EngineLoop.QuitRequested)
                    return;
                string line = raw.Trim();
                int hash = line.IndexOf('#');
                if (hash >= 0)
                    line = line.Substring(0, hash).Trim();
                if (line.Length == 0)
                    continue;
                string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                string rest = words.Length > 1 ? words[1].Trim() : "";
                Console.WriteLine("> {0}", line);
                if (words[0] == "quit")
                    return;
                Do(words[0], rest);
            }
        }

        static void Do(string action, string rest)
        {
            string[] args = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            GameObject go;
            switch (action)
            {
                case "wait":
                    Host.Run(args.Length > 0 ? int.Parse(args[0]) : 1, FrameTime, null);
                    break;
                case "wait-for":
                    if (Host.Run(waitLimit, FrameTime, () => FindShown(rest) != null) >= waitLimit)
                        Console.WriteLine("wait-for {0}: not shown after {1} frames", rest, waitLimit);
                    break;
                case "click":
                    if ((go = Target(action, rest)) != null)
                        Gesture(() => EventSystem.SimulateClick(go));
                    break;
                case "type":
                    // The path is the first word, the text the rest of the line.
                    if (args.Length >= 1 && (go = Target(action, args[0])) != null)
                        Gesture(() => EventSystem.SimulateType(go, rest.Substring(args[0].Length).Trim()));
                    break;
                case "drag":
                    if (args.Length >= 3 && (go = Target(action, string.Join(" ", args, 0, args.Length - 2))) != null)
                        Gesture(() => EventSystem.SimulateDrag(go, new Vector2(Number(args[args.Length - 2]), Number(args[args.Length - 1]))));
                    break;
                case "tap":
                {
                    float x, y;
                    if (args.Length == 2 && TryNumber(args[0], out x) && TryNumber(args[1], out y))
                        Gesture(() => EventSystem.SimulateTap(new Vector2(x, y)));
                    else if ((go = Target(action, rest)) != null)
                        Gesture(() => EventSystem.SimulateTap(ScreenPoint(go)));
                    break;
                }
                case "swipe":
                    if (args.Length == 4)
                        Gesture(() => EventSystem.SimulateSwipe(new Vector2(Number(args[0]), Number(args[1])), new Vector2(Number(args[2]), Number(args[3]))));
                    break;
                case "gui":
                    if (!new List<string>(GUI.drawn).Exists(c => c == "Button: " + rest || c.StartsWith("Toggle: " + rest + "=")))
                    {
                        Console.WriteLine("gui {0}: not on the screen", rest);
                        break;
                    }
                    GUI.SimulateButton(rest);
                    Host.Run(2, FrameTime, null);
                    break;
                case "key":
                {
                    // The key held from the next frame for FRAMES frames, or while the action after it plays; then released.
                    KeyCode key;
                    int frames, skip = 2;
                    if (args.Length == 0 || !Enum.TryParse(args[0], out key))
                    {
                        Console.WriteLine("key {0}: no such key", rest);
                        break;
                    }
                    if (args.Length < 2 || !int.TryParse(args[1], out frames))
                    {
                        frames = 1;
                        skip = 1;
                    }
                    Input.SimulateKey(key, true);
                    if (args.Length > skip)
                        Do(args[skip], string.Join(" ", args, skip + 1, args.Length - skip - 1));
                    else
                        Host.Run(frames, FrameTime, null);
                    Input.SimulateKey(key, false);
                    Host.Run(1, FrameTime, null);
                    break;
                }
                case "editor":
                    if (args.Length > 0)
                        Editor(args[0], new ArraySegment<string>(args, 1, args.Length - 1).ToArray());
                    Host.Run(1, FrameTime, null);
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                default:
                    Console.WriteLine("{0}: no such action", action);
                    break;
            }
        }

        // The editor window's part, as its inspector and buttons do: sets the editor controller's public field or property
        // NAME, or calls its public method NAME with plain arguments (an enum by name, a table row by its id).
        static void Editor(string name, string[] values)
        {
            var editor = ME.GameStory.GetController<ME.Entity.EditorController>();
            if (editor == null)
            {
                Console.WriteLine("editor {0}: no editor", name);
                return;
            }
            try
            {
                var field = editor.GetType().GetField(name);
                var property = editor.GetType().GetProperty(name);
                if (field != null && values.Length == 1)
                    field.SetValue(editor, Arg(values[0], field.FieldType));
                else if (property != null && property.CanWrite && values.Length == 1)
                    property.SetValue(editor, Arg(values[0], property.PropertyType));
                else
                {
                    // Of the methods by that name, the first whose parameters take the values.
                    foreach (var method in editor.GetType().GetMethods())
                    {
                        var parameters = method.GetParameters();
                        object[] call = method.Name == name && parameters.Length == values.Length ? new object[values.Length] : null;
                        for (int i = 0; call != null && i < values.Length; i++)
                            if ((call[i] = Arg(values[i], parameters[i].ParameterType)) == null)
                                call = null;
                        if (call != null)
                        {
                            method.Invoke(editor, call);
                            return;
                        }
                    }
                    Console.WriteLine("editor {0}: no such member for {1} value(s)", name, values.Length);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("editor {0}: {1}", name, (e.InnerException ?? e).Message);
            }
        }

        // A plain argument of that type, or null.
        static object Arg(string s, Type type)
        {
            int id;
            if (type.IsEnum)
                return Enum.Parse(type, s);
            if (type == typeof(ME.Entity.SoldierData) && int.TryParse(s, out id))
                return ME.GameData.LoadSoldierData(id);
            if (type == typeof(ME.Entity.DecoratorData) && int.TryParse(s, out id))
                return ME.GameData.LoadDecoratorData(id);
            if (type.IsPrimitive || type == typeof(string))
                return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            return null;
        }

        // Queues the gesture, then steps the frames it takes and one more for what it set off.
        static void Gesture(Action queue)
        {
            queue();
            Host.Run(waitLimit, FrameTime, () => !Input.simulationPending);
            Host.Run(1, FrameTime, null);
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static bool TryNumber(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        static GameObject Target(string action, string path)
        {
            GameObject go = FindShown(path);
            if (go == null)
                Console.WriteLine("{0} {1}: not on the screen", action, path);
            return go;
        }

        /// <summary>
        /// The active object at PATH (from a root, "/UI/Canvas/..."), or the one whose path ends with PATH (a name
        /// unique on the screen); of several, the one drawn last (on top). An empty object (a holder a screen is
        /// still loading into, its content not yet active) is not shown yet.
        /// </summary>
        public static GameObject FindShown(string path)
        {
            if (path.StartsWith("/"))
            {
                GameObject found = GameObject.Find(path);
                return found != null && found.activeInHierarchy && !Empty(found) ? found : null;
            }
            GameObject last = null;
            foreach (GameObject root in SceneRoots())
                Walk(root.transform, t =>
                {
                    if (PathOf(t).EndsWith("/" + path) && !Empty(t.gameObject))
                        last = t.gameObject;
                });
            return last;
        }

        static bool Empty(GameObject go)
        {
            for (int i = 0; i < go.transform.childCount; i++)
                if (go.transform.GetChild(i).gameObject.activeSelf)
                    return false;
            foreach (Component c in go.GetComponents<Component>())
                if (!(c is Transform) && !(c is ME.UI.UIProxy))
                    return false;
            return true;
        }

        static IEnumerable<GameObject> SceneRoots()
        {
            var roots = new List<GameObject>();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.parent == null && t.gameObject.activeInHierarchy)
                    roots.Add(t.gameObject);
            return roots;
        }

        // Active objects in hierarchy order.
        static void Walk(Transform t, Action<Transform> visit)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            visit(t);
            for (int i = 0; i < t.childCount; i++)
                Walk(t.GetChild(i), visit);
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? "/" + t.name : PathOf(t.parent) + "/" + t.name;
        }

        // A scene object's point on the screen: the centre of its collider, else its position, through the main camera.
        static Vector2 ScreenPoint(GameObject go)
        {
            Collider collider = go.GetComponentInChildren<Collider>();
            Vector3 world = collider != null ? collider.bounds.center : go.transform.position;
            Camera camera = Camera.main;
            return camera == null ? Vector2.zero : (Vector2)camera.WorldToScreenPoint(world);
        }

        /// <summary>
        /// What is shown: each active object under the UI roots that shows something (text, input, toggle, slider,
        /// image, button, a screen), by path, then the IMGUI controls last drawn.
        /// </summary>
        public static string Screen()
        {
            var sb = new StringBuilder("--- screen\n");
            foreach (string rootName in new[] { "UI", "GUI3D" })
            {
                GameObject root = GameObject.Find("/" + rootName);
                if (root != null)
                    Walk(root.transform, t =>
                    {
                        string shown = Shown(t.gameObject);
                        if (shown != null)
                            sb.Append(PathOf(t)).Append(shown).Append('\n');
                    });
            }
            // The scene's soldiers by id and point, as the camera shows them.
            ME.Scene.PlanetScene scene = ME.GameStory.GetScene();
            if (scene != null)
            {
                sb.AppendFormat("scene {0} soldiers:", scene.id);
                scene.ForEachSoldier_unsafe(s => sb.AppendFormat(CultureInfo.InvariantCulture, " {0} at {1:0.#},{2:0.#}", s.id, s.position2d.x, s.position2d.z));
                sb.Append('\n');
            }
            foreach (string control in GUI.drawn)
                sb.Append("gui ").Append(control).Append('\n');
            sb.Append("---\n");
            return sb.ToString();
        }

        static string Shown(GameObject go)
        {
            var sb = new StringBuilder();
            var input = go.GetComponent<InputField>();
            var text = go.GetComponent<Text>();
            var toggle = go.GetComponent<Toggle>();
            var slider = go.GetComponent<Slider>();
            var image = go.GetComponent<Image>();
            if (input != null)
                sb.AppendFormat(" input \"{0}\"", OneLine(input.text));
            else if (text != null && text.enabled)
                sb.AppendFormat(" text \"{0}\"", OneLine(text.text));
            if (toggle != null)
                sb.Append(toggle.isOn ? " toggle on" : " toggle off");
            if (slider != null)
                sb.AppendFormat(CultureInfo.InvariantCulture, " slider {0:0.##}", slider.value);
            if (image != null && image.enabled && image.sprite != null)
                sb.AppendFormat(" image {0}", image.sprite.name);
            var button = go.GetComponent<Button>();
            if (button != null)
                sb.Append(button.interactable ? " button" : " button (off)");
            if (go.GetComponent<ME.UI.Frame>() != null)
                sb.Append(" [screen]");
            return sb.Length > 0 ? sb.ToString() : null;
        }

        static string OneLine(string s)
        {
            return s == null ? "" : s.Replace("\n", "\\n");
        }
    }
}
