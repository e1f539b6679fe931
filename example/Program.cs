/*
 * Acts as the engine host for a console session. Main reads paired options, builds the scene, runs
 * one frame, lists every object's name and then reads commands line by line until end of input or
 * "quit". Run handles the wait, show and prefs keywords itself. Any other line is treated as an
 * object name followed by a member path: Call resolves the path with reflection, invokes the
 * method or reads or writes the member, and the loop then advances one frame. Errors are printed
 * instead of ending the loop, and PlayerPrefs are saved after every line and again at exit.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    // The start: does the engine's part. It builds the scene, runs the player loop and takes typed
    // commands as a player's taps.
    public static class Program
    {
        /// <summary>
        /// Every frame advances by this fixed step of 1/60 s.
        /// </summary>
        const float FrameTime = 1f / 60;

        public static void Main(string[] args)
        {
            string remote = null;
            // Arguments are read in pairs, so a trailing unpaired argument is ignored. An unknown
            // option prints the usage and returns before anything is built.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--prefs") EngineHost.PrefsFile = args[i + 1];
                else if (args[i] == "--remote") remote = args[i + 1];
                else { Console.WriteLine("usage: [--prefs FILE] [--remote FILE]"); return; }
            }

            GameScene.Build(remote);
            // One frame runs before the object list is printed.
            EngineHost.Frame(FrameTime);
            Console.WriteLine("Objects: " + string.Join(" ", EngineHost.Objects.Select(o => o.name)));
            Console.WriteLine("Commands: <object> <member path> [args...], wait <seconds>, show, prefs, quit");

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines are skipped without being echoed.
                if (words.Length == 0) continue;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                }
                // Prefs are saved after every command, including one that failed.
                PlayerPrefs.Save();
            }
            PlayerPrefs.Save();
        }

        static void Run(string[] words)
        {
            // Keywords are matched before object names, so an object named wait, show or prefs
            // can't be addressed. A "wait" with no seconds fails with an index error that the loop
            // prints.
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
                case "show":
                    foreach (GameObject obj in EngineHost.Objects.Where(o => o.transform.parent == null))
                        Show(obj, 0);
                    return;
                case "prefs":
                    foreach (var pref in EngineHost.Prefs)
                        Console.WriteLine(pref.Key + " = " + pref.Value);
                    return;
            }
            // Only the first object with a given name is found. A line with no second word fails
            // at words[1].
            GameObject target = EngineHost.Objects.FirstOrDefault(o => o.name == words[0]);
            if (target == null) throw new ArgumentException("no object " + words[0]);
            object result = Call(target, words[1].Split('.'), words.Skip(2).ToArray());
            if (result != null) Console.WriteLine("= " + result);
            // Only object commands advance a frame here, since the keyword cases return earlier.
            EngineHost.Frame(FrameTime);
        }

        public static void Wait(float seconds)
        {
            // The half-frame margin rounds to the nearest frame count. 1 s runs 60 frames, 0.01 s
            // runs 1 frame and 0.005 s runs none.
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
                EngineHost.Frame(FrameTime);
        }

        // Calls a public member on the first component of the object that has it (or the object
        // itself), following a path of fields and properties to the member called.
        static object Call(GameObject target, string[] path, string[] args)
        {
            // Components are searched in GetComponents order, then the GameObject itself. The
            // first one whose type has any public member named path[0] is chosen, and each middle
            // part of the path is then read with Read.
            object owner = target.GetComponents<Component>().Cast<object>().Concat(new object[] { target })
                .FirstOrDefault(c => c.GetType().GetMember(path[0]).Length > 0);
            if (owner == null) throw new ArgumentException("no member " + path[0] + " on " + target.name);
            for (int i = 0; i < path.Length - 1; i++)
                owner = Read(owner, path[i]);
            string name = path[path.Length - 1];
            // The first method with this name that accepts the argument count wins, so overloads
            // are not ranked.
            MethodInfo method = owner.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters().Length);
            // With no matching method, one argument means an assignment, and zero arguments means
            // a read of a field or property. A method name given with the wrong argument count is
            // reported as an error.
            if (method == null && args.Length == 1)
            {
                Write(owner, name, args[0]);
                return null;
            }
            if (method == null)
            {
                if (args.Length > 0 || owner.GetType().GetMethods().Any(m => m.Name == name))
                    throw new ArgumentException("no method " + name + " taking " + args.Length + " arguments");
                return Format(Read(owner, name));
            }
            ParameterInfo[] parameters = method.GetParameters();
            // Missing optional parameters take their declared default values.
            object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(owner, values);
            return method.ReturnType == typeof(void) ? null : Format(result);
        }

        // Lists print their items, and the game's plain data classes their public fields.
        static string Format(object value)
        {
            if (value == null) return "null";
            if (value is IEnumerable && !(value is string))
                return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
            // A ToString that differs from the type name is taken as meaningful; otherwise the
            // public fields are formatted recursively.
            if (value.GetType().ToString() != value.ToString()) return value.ToString();
            return "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}";
        }

        static object Read(object owner, string name)
        {
            // A field is tried before a property of the same name.
            FieldInfo field = owner.GetType().GetField(name);
            if (field != null) return field.GetValue(owner);
            PropertyInfo property = owner.GetType().GetProperty(name);
            if (property != null) return property.GetValue(owner);
            throw new ArgumentException("no member " + name + " on " + owner.GetType().Name);
        }

        static void Write(object owner, string name, string arg)
        {
            FieldInfo field = owner.GetType().GetField(name);
            PropertyInfo property = owner.GetType().GetProperty(name);
            if (field != null) field.SetValue(owner, Convert(arg, field.FieldType));
            else if (property != null && property.CanWrite) property.SetValue(owner, Convert(arg, property.PropertyType));
            else throw new ArgumentException("no method or settable member " + name + " on " + owner.GetType().Name);
        }

        static object Convert(string arg, Type type)
        {
            // Enum.Parse accepts member names or numeric strings. Other types are converted with
            // the invariant culture, so "0.5" parses everywhere.
            if (type.IsEnum) return Enum.Parse(type, arg);
            if (type == typeof(string)) return arg;
            return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        static void Show(GameObject obj, int depth)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!obj.activeSelf) return;
            string line = new string(' ', depth * 2) + obj.name;
            // Each component adds at most one detail, taken from the first type that matches it.
            foreach (Component c in obj.GetComponents<Component>())
            {
                if (c is Text) line += " text=\"" + ((Text)c).text + "\"";
                else if (c is TMPro.TMP_Text) line += " text=\"" + ((TMPro.TMP_Text)c).text + "\"";
                else if (c is Image) line += " sprite=" + Name(((Image)c).sprite);
                else if (c is SpriteRenderer) line += " sprite=" + Name(((SpriteRenderer)c).sprite);
                else if (c is SkinnedMeshRenderer) line += " mesh=" + Name(((SkinnedMeshRenderer)c).sharedMesh);
                else if (c is Animator && ((Animator)c).runtimeAnimatorController != null) line += " state=" + ((Animator)c).CurrentStateName;
                else if (c is CanvasGroup) line += " alpha=" + ((CanvasGroup)c).alpha;
            }
            // Newlines in texts are escaped so that each object stays on one line.
            Console.WriteLine(line.Replace("\n", "\\n"));
            for (int i = 0; i < obj.transform.childCount; i++)
                Show(obj.transform.GetChild(i).gameObject, depth + 1);
        }

        static string Name(UnityEngine.Object o)
        {
            // A null object prints "none", and an empty name prints "(unnamed)".
            return o == null ? "none" : string.IsNullOrEmpty(o.name) ? "(unnamed)" : o.name;
        }
    }
}
