// Stand-in for the device's screen and touch input: a console. Input lines drive the scene's handlers and widgets
// while the frame loop runs in real time; the texts the game writes and its Debug lines are printed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace StandIn
{
    public static class ConsoleHost
    {
        sealed class Miss : Exception
        {
            public Miss(string message) : base(message) { }
        }

        const float Settle = 0.25f;
        const string Usage = "commands: <Component>.<Method> [args] | click <name, path or label> | type <path> <text> | "
                             + "toggle <path> on|off | slide <path> <value> | wait <seconds> | look | quit";
        static readonly Dictionary<Text, (string value, float time, long order)> pending = new Dictionary<Text, (string, float, long)>();
        static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
        static Type panelType;
        static long written;

        // `panel`: the base type of the scene's panels, each listed on its own line by `look`.
        public static void Run(TextReader input, Type panel)
        {
            panelType = panel;
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                for (string l; (l = input.ReadLine()) != null;)
                    lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();
            bool echo = System.Console.IsInputRedirected;
            Text.TextSet += (t, v) => pending[t] = (v, Engine.TimeNow, pending.TryGetValue(t, out var p) ? p.order : ++written);
            Engine.Frame += () => Flush(false);
            System.Console.WriteLine(Usage);
            Engine.RunRealtime(() =>
            {
                if (lines.TryTake(out string line))
                {
                    Flush(true);
                    if (echo)
                        System.Console.WriteLine("> " + line);
                    Execute(line.Trim());
                }
                return !lines.IsCompleted;
            });
            Flush(true);
        }

        static void Execute(string line)
        {
            string[] words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string[] pair = rest.Split(' ', 2);
            string arg = pair.Length > 1 ? pair[1] : "";
            try
            {
                switch (words[0])
                {
                    case "":
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    case "wait":
                        Engine.Advance(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "look":
                        Look();
                        break;
                    case "click":
                        // A click here calls the button's onClick even when the button is not
                        // interactable, whereas a touch on a non-interactable Unity Button does
                        // nothing.
                        Widget<Button>(rest).onClick.Invoke();
                        break;
                    case "type":
                        InputField field = Widget<InputField>(pair[0]);
                        field.text = arg;
                        field.onEndEdit.Invoke(field.text);
                        break;
                    case "toggle":
                        Widget<Toggle>(pair[0]).isOn = arg == "on";
                        break;
                    case "slide":
                        Widget<Slider>(pair[0]).value = float.Parse(arg, CultureInfo.InvariantCulture);
                        break;
                    default:
                        Call(words[0], rest);
                        break;
                }
            }
            catch (Miss e)
            {
                System.Console.WriteLine(e.Message);
            }
            catch (TargetInvocationException e)
            {
                System.Console.WriteLine("Error: " + e.InnerException);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error: " + e);
            }
        }

        // `Type.Method args`: the method of the scene's component of that type, as a button's OnClick would call it.
        static void Call(string name, string rest)
        {
            string[] parts = name.Split('.');
            if (parts.Length != 2)
                throw new Miss("unknown command; " + Usage);
            Component target = All().SelectMany(go => go.components)
                .Where(c => c.GetType().Name == parts[0]).OrderBy(c => !c.gameObject.activeInHierarchy).FirstOrDefault()
                ?? throw new Miss("no component " + parts[0]);
            string[] args = rest == "" ? new string[0] : rest.Split(' ');
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == parts[1]
                && args.Length <= m.GetParameters().Length && m.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue))
                ?? throw new Miss("no method " + name + " taking " + args.Length + " argument(s)");
            object[] values = method.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue
                : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i], true)
                : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            method.Invoke(target, values);
        }

        // The widget of an active object whose path ends with `target` (segments may carry a [k] sibling index),
        // else the one holding an active text that reads `target`; one that a later-drawn panel covers is refused.
        static T Widget<T>(string target) where T : Component
        {
            List<GameObject> active = All().Where(go => go.activeInHierarchy).ToList();
            var found = active.Where(go => go.GetComponent<T>() != null && Matches(go.transform, target.Split('/'))).ToList();
            if (found.Count == 0)
                foreach (Text text in active.Select(go => go.GetComponent<Text>()).Where(x => x != null && x.text == target))
                {
                    Transform t = text.transform;
                    while (t != null && t.GetComponent<T>() == null)
                        t = t.parent;
                    if (t != null)
                        found.Add(t.gameObject);
                }
            foreach (GameObject go in found)
            {
                GameObject cover = active.Skip(active.IndexOf(go) + 1).FirstOrDefault(p => IsPanel(p) && !Above(p.transform, go.transform));
                if (cover == null)
                    return go.GetComponent<T>();
                target += " (under " + Path(cover.transform) + ")";
            }
            throw new Miss("no active " + typeof(T).Name + " " + target);
        }

        static bool Above(Transform panel, Transform t)
        {
            for (; t != null; t = t.parent)
                if (t == panel)
                    return true;
            return false;
        }

        static bool Matches(Transform t, string[] segments)
        {
            for (int i = segments.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || (t.gameObject.name != segments[i] && Segment(t) != segments[i]))
                    return false;
            return true;
        }

        static string Segment(Transform t)
        {
            if (t.parent == null)
                return t.gameObject.name;
            var same = t.parent.children.Where(c => c.gameObject.name == t.gameObject.name).ToList();
            return same.Count > 1 ? t.gameObject.name + "[" + same.IndexOf(t) + "]" : t.gameObject.name;
        }

        // The path below the scene root, e.g. StagePanel/ShowPanel/PopupPanel/TitleText.
        static string Path(Transform t, Transform above = null)
        {
            var names = new List<string>();
            for (; t.parent != null && t != above; t = t.parent)
                names.Insert(0, Segment(t));
            return string.Join("/", names);
        }

        static IEnumerable<GameObject> All()
        {
            var stack = new Stack<GameObject>(Engine.roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    stack.Push(go.transform.children[i].gameObject);
            }
        }

        // Prints each text written to an active Text once it has settled (a typewriter prints whole lines); a text
        // that only grew prints what was added.
        static void Flush(bool all)
        {
            foreach (Text t in shown.Keys.Where(t => !t.gameObject.activeInHierarchy).ToList())
                shown.Remove(t);
            foreach (var item in pending.OrderBy(p => p.Value.order).ToList())
            {
                if (!all && Engine.TimeNow - item.Value.time < Settle)
                    continue;
                pending.Remove(item.Key);
                Text text = item.Key;
                string value = item.Value.value ?? "";
                string old = shown.TryGetValue(text, out string s) ? s : "";
                if (!text.gameObject.activeInHierarchy || value == old)
                    continue;
                shown[text] = value;
                System.Console.WriteLine(Path(text.transform) + (old != "" && value.StartsWith(old)
                    ? " += " + value.Substring(old.Length) : ": " + value));
            }
        }

        // One line per active panel (a `panelType` component, or a child of the canvas): its active texts and [inputs].
        static void Look()
        {
            foreach (GameObject go in All().Where(go => go.activeInHierarchy && IsPanel(go)))
            {
                var texts = new List<string>();
                var stack = new Stack<Transform>(go.transform.children.AsEnumerable().Reverse());
                while (stack.Count > 0)
                {
                    Transform t = stack.Pop();
                    if (!t.gameObject.activeInHierarchy || IsPanel(t.gameObject))
                        continue;
                    string v = t.GetComponent<Text>()?.text ?? (t.GetComponent<InputField>() is InputField f ? "[" + f.text + "]" : "");
                    if (v != "")
                    {
                        v = v.Trim().Replace("\n", " / ");
                        texts.Add(Path(t, go.transform) + "=" + (v.Length > 160 ? "..." + v.Substring(v.Length - 160) : v));
                    }
                    for (int i = t.children.Count - 1; i >= 0; i--)
                        stack.Push(t.children[i]);
                }
                System.Console.WriteLine("[" + Path(go.transform) + "] " + string.Join(" | ", texts));
            }
        }

        static bool IsPanel(GameObject go)
        {
            Transform parent = go.transform.parent;
            return parent != null && (parent.parent == null && parent.GetComponent<CanvasScaler>() != null
                                      || go.components.Any(c => panelType.IsInstanceOfType(c)));
        }
    }
}
