// Stands in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour), in its plainest form, for the game's scripts to build and run under .NET.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only one required type is taken here, whereas Unity also has constructors that take two
        /// or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public override string ToString()
        {
            return name;
        }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A component or child object marks its whole root here, whereas Unity only keeps root
            // objects and warns otherwise.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>The components of that type on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject finds nothing here, whereas
            // Unity returns the active game objects.
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T item && !c.destroyed)
                        {
                            found.Add(item);
                        }
                    }
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool active = true;

        public string tag = "Untagged";
        public int layer;

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = (Transform)AddComponentInternal(rect ? typeof(RectTransform) : typeof(Transform));
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Engine.Sync(this);
            }
        }

        internal Component AddComponentInternal(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>Adds the component and the ones its RequireComponent attributes name.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = AddComponentInternal(type);
            Engine.Sync(this);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T GetComponentInParent<T>()
        {
            return transform.GetComponentInParent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// The whole name is matched exactly here, whereas Unity also accepts a path with slashes
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.AllObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Inactive objects on the way up are searched here too, whereas Unity's default returns
        /// components on active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            CollectInChildren(transform, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in t.gameObject.components)
            {
                if (c is T item && !c.destroyed)
                {
                    found.Add(item);
                }
            }
            foreach (Transform child in t.children)
            {
                CollectInChildren(child, includeInactive, found);
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Engine.Sync(gameObject);
                }
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledCalled;
        internal bool started;

        /// <summary>Runs the routine up to its first yield, then on every frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            Engine.StartCoroutine(c);
            return c;
        }
    }
}
