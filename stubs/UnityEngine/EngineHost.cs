// Stand-in of Unity's engine: EngineHost is not Unity's; through it the host program builds scenes and runs the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static bool building;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // All live GameObjects in creation order, inactive ones too.
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        // The PlayerPrefs values, sorted by key.
        public static IEnumerable<KeyValuePair<string, object>> Prefs => PlayerPrefs.values.OrderBy(p => p.Key, StringComparer.Ordinal).ToArray();

        // When set, PlayerPrefs loads from this file (if it exists), and PlayerPrefs.Save writes it.
        public static string PrefsFile
        {
            get => PlayerPrefs.file;
            set
            {
                PlayerPrefs.file = value;
                if (value != null && File.Exists(value))
                {
                    PlayerPrefs.Load(value);
                }
            }
        }

        // Runs build with Awake / OnEnable held back, then runs them in creation order for the
        // components whose objects are active in the hierarchy, as after a scene load.
        public static void BuildScene(Action build)
        {
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (Component component in components.ToArray())
            {
                component.Refresh();
            }
        }

        // One player-loop frame: Start, Update, coroutines, then animators.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Component[] frame = components.ToArray();
            foreach (Component component in frame)
            {
                if (component is MonoBehaviour && component.on && !component.started)
                {
                    component.started = true;
                    Send(component, "Start");
                }
            }
            foreach (Component component in frame)
            {
                if (component is MonoBehaviour && component.on && component.started)
                {
                    Send(component, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                WWW www = coroutine.wait as WWW;
                if (!coroutine.stopped && (www == null || www.isDone))
                {
                    Step(coroutine);
                }
            }
            foreach (Component component in components.ToArray())
            {
                Animator animator = component as Animator;
                if (animator != null && animator.on)
                {
                    animator.Tick(deltaTime);
                }
            }
        }

        // Destroys every object and puts the engine's state back as at start.
        public static void Reset()
        {
            building = false;
            foreach (Transform root in roots.ToArray())
            {
                Object.DestroyImmediate(root.gameObject);
            }
            objects.Clear();
            components.Clear();
            roots.Clear();
            coroutines.Clear();
            PlayerPrefs.values.Clear();
            PlayerPrefs.file = null;
            RemoteSettings.Clear();
            Time.Reset();
            Application.isEditor = false;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.OpenedURLs.Clear();
            SceneManager.LoadedScenes.Clear();
            UnityEngine.Analytics.Analytics.Events.Clear();
            Firebase.Analytics.FirebaseAnalytics.Events.Clear();
            Purchasing.UnityPurchasing.StandInPays = false;
            Random.Reseed();
        }

        // Replaces RemoteSettings with the file's key=value lines (blank lines and lines starting
        // with # are skipped) and raises RemoteSettings.Updated.
        public static void LoadRemoteSettings(string path)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                if (text.Length > 0 && !text.StartsWith("#") && equals > 0)
                {
                    values[text.Substring(0, equals).Trim()] = text.Substring(equals + 1).Trim();
                }
            }
            RemoteSettings.Apply(values);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return coroutine;
            }
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(Component owner)
        {
            for (int i = coroutines.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(coroutines[i].owner, owner))
                {
                    coroutines[i].stopped = true;
                    coroutines.RemoveAt(i);
                }
            }
        }

        static void Step(Coroutine coroutine)
        {
            bool running = false;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            finally
            {
                if (running)
                {
                    coroutine.wait = coroutine.routine.Current;
                }
                else
                {
                    coroutine.stopped = true;
                    coroutines.Remove(coroutine);
                }
            }
        }

        // Calls the parameterless method of that name, public or private; of several declarations
        // along the class chain, only the most derived one is called, as Unity does.
        internal static void Send(Component component, string methodName)
        {
            Type type = component.GetType();
            MethodInfo method;
            if (!methods.TryGetValue((type, methodName), out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, methodName)] = method;
            }
            if (method != null)
            {
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
