// Stand-in of Unity's engine: Object, GameObject and the components, with Unity's lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool dying;

        public virtual string name { get; set; }

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction happens at once here, with OnDisable and OnDestroy sent during the call,
        /// unlike Unity, where Destroy waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null || obj.dying)
            {
                return;
            }
            if (obj is GameObject)
            {
                ((GameObject)obj).Destroy();
            }
            else if (obj is Component)
            {
                ((Component)obj).Destroy();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// The body is empty, so the object is neither marked nor moved, unlike Unity, which keeps
        /// it alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            EngineHost.roots.Add(transform);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !dying && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// A tag that was never defined gives null here, unlike Unity, which throws; inactive
        /// objects are skipped, as in Unity.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.Find(g => g.tag == tag && g.activeInHierarchy);

        /// <summary>
        /// The name is matched whole, so a path such as Parent/Child finds nothing here, unlike
        /// Unity's Find, which follows paths.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.objects.Find(g => g.name == name && g.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                RefreshTree();
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            component.Refresh();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            EngineHost.components.Add(component);
        }

        // This object and all below it, parents first.
        List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Transform child in tree[i].transform.children)
                {
                    tree.Add(child.gameObject);
                }
            }
            return tree;
        }

        internal void RefreshTree()
        {
            foreach (GameObject g in Tree())
            {
                foreach (Component component in g.components.ToArray())
                {
                    component.Refresh();
                }
            }
        }

        internal void Destroy()
        {
            List<GameObject> tree = Tree();
            foreach (GameObject g in tree)
            {
                g.dying = true;
            }
            RefreshTree();
            foreach (GameObject g in tree)
            {
                foreach (Component component in g.components.ToArray())
                {
                    if (component.awoken)
                    {
                        EngineHost.Send(component, "OnDestroy");
                    }
                }
            }
            transform.Siblings.Remove(transform);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                EngineHost.objects.Remove(g);
                foreach (Component component in g.components)
                {
                    component.destroyed = true;
                    EngineHost.components.Remove(component);
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, on, started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual void OnEngineEnable()
        {
        }

        // Brings the component's lifecycle up to date with its object's state: Awake once it is
        // first active in the hierarchy, then OnEnable / OnDisable on each change.
        internal void Refresh()
        {
            if (EngineHost.building || destroyed)
            {
                return;
            }
            if (!awoken && !dying && gameObject.activeInHierarchy)
            {
                awoken = true;
                EngineHost.Send(this, "Awake");
            }
            bool live = !dying && gameObject.activeInHierarchy;
            if (!live)
            {
                EngineHost.StopCoroutines(this);
            }
            bool want = awoken && live && (!(this is Behaviour) || ((Behaviour)this).enabled);
            if (want == on)
            {
                return;
            }
            on = want;
            if (want)
            {
                OnEngineEnable();
                EngineHost.Send(this, "OnEnable");
            }
            else
            {
                EngineHost.Send(this, "OnDisable");
            }
        }

        internal void Destroy()
        {
            dying = true;
            Refresh();
            if (awoken)
            {
                EngineHost.Send(this, "OnDestroy");
            }
            gameObject.components.Remove(this);
            EngineHost.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Refresh();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal bool stopped;
    }
}
