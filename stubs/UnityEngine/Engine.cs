// Stands in for the Unity engine: the host's part. It keeps the world's objects, calls the
// scripts' lifecycle methods, copies objects for Instantiate, tests box colliders for overlaps,
// runs coroutines and loads the scenes that the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int activeScene = -1;
        internal static int pendingScene = -1;

        /// <summary>The host's part: the code that builds the scene of that build index.</summary>
        public static void Register(int buildIndex, Action build)
        {
            builders[buildIndex] = build;
        }

        /// <summary>Loads the scene at the end of the current frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = activeScene };
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;

    public static class Engine
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static int building;

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> AllObjects()
        {
            return objects.FindAll(go => !go.destroyed);
        }

        /// <summary>
        /// Runs the code that makes objects, as a scene is loaded: their Awake and OnEnable come
        /// after all of them are made and set up.
        /// </summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                foreach (GameObject go in AllObjects())
                {
                    if (go.transform.parent == null)
                    {
                        Sync(go);
                    }
                }
            }
        }

        /// <summary>One frame: Start, triggers and collisions, Update, coroutines, then a pending load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.enabledCalled && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            StepPhysics();
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.enabledCalled && mb.started && !mb.destroyed)
                {
                    Call(mb, "Update");
                }
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(c);
                }
                else
                {
                    // Frames carry no real time here, so a coroutine waiting on a WWW waits for it.
                    (c.routine.Current as WWW)?.Wait();
                    Step(c);
                }
            }
            foreach (Object obj in toDestroy.ToArray())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
            if (SceneManager.pendingScene >= 0)
            {
                int index = SceneManager.pendingScene;
                SceneManager.pendingScene = -1;
                foreach (GameObject go in AllObjects())
                {
                    if (go.transform.parent == null && !go.keptOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                SceneManager.activeScene = index;
                Build(SceneManager.builders[index]);
            }
        }

        /// <summary>Clears the whole world, for tests: objects, coroutines, time, saved values read.</summary>
        public static void Clear()
        {
            foreach (GameObject go in AllObjects())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            touching.Clear();
            SceneManager.pendingScene = -1;
            SceneManager.activeScene = -1;
            Time.time = 0;
            PlayerPrefs.Reload();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Brings the scripts of the object and its children in line with their active state:
        /// Awake when first active, OnEnable and OnDisable as they are turned on and off.
        /// </summary>
        internal static void Sync(GameObject go)
        {
            if (building > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    if (!mb.awoken && go.activeInHierarchy)
                    {
                        mb.awoken = true;
                        FillDefaults(mb, 0);
                        Call(mb, "Awake");
                    }
                    bool on = mb.awoken && mb.enabled && go.activeInHierarchy && !mb.destroyed;
                    if (on != mb.enabledCalled)
                    {
                        mb.enabledCalled = on;
                        Call(mb, on ? "OnEnable" : "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        /// <summary>
        /// Calls the method of that name declared by the most derived class that declares one,
        /// private methods included; an exception is printed and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo method;
            if (!methods.TryGetValue((mb.GetType(), name), out method))
            {
                for (Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    // Only a method with exactly as many parameters as arguments is found, so a
                    // parameterless OnCollisionEnter is never called in this stub, unlike Unity,
                    // which also calls that message when its Collision parameter is left out.
                    method = Array.Find(t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
                        m => m.Name == name && m.GetParameters().Length == args.Length);
                }
                methods[(mb.GetType(), name)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + mb.GetType().Name + "." + name + ": " + e.InnerException);
            }
        }

        internal static void StartCoroutine(Coroutine c)
        {
            coroutines.Add(c);
            Step(c);
        }

        private static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }
            catch (Exception e)
            {
                coroutines.Remove(c);
                Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            toDestroy.Add(obj);
        }

        /// <summary>Turns the scripts off, calls OnDestroy and takes the object out of the world.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour mb)
                {
                    if (mb.enabledCalled)
                    {
                        mb.enabledCalled = false;
                        Call(mb, "OnDisable");
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyNow(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    DestroyNow(c);
                }
            }
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in AllObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider col && col.enabled && !col.destroyed)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Overlapping boxes where one is a trigger get OnTriggerEnter, and OnTriggerExit when they
        /// part; where neither is and one has a Rigidbody they get OnCollisionEnter. Colliders of
        /// one Rigidbody do not meet each other.
        /// </summary>
        private static void StepPhysics()
        {
            List<Collider> colliders = ActiveColliders();
            // The overlap test uses the world axis-aligned bounds of each collider, so a rotated
            // box here meets more than it would in Unity, which tests the box's own rotated shape.
            Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    Rigidbody ra = a.GetComponentInParent<Rigidbody>();
                    Rigidbody rb = b.GetComponentInParent<Rigidbody>();
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Here a trigger pair meets even when neither collider has a Rigidbody, and a
                    // kinematic Rigidbody counts like any other for collisions. Unity sends
                    // trigger messages only when one of the pair has a Rigidbody, and collision
                    // messages only when one has a non-kinematic Rigidbody.
                    if ((ra != null && ra == rb) || (!trigger && ra == null && rb == null) || !boxes[i].Intersects(boxes[j]))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    // Only the first frame of an overlap sends a message in this stub: there is no
                    // OnTriggerStay, OnCollisionStay or OnCollisionExit, all of which Unity sends.
                    if (!touching.Contains((a, b)))
                    {
                        if (trigger)
                        {
                            messages.Add(() => Send(a, "OnTriggerEnter", b));
                            messages.Add(() => Send(b, "OnTriggerEnter", a));
                        }
                        else
                        {
                            messages.Add(() => Send(a, "OnCollisionEnter", new Collision { collider = b }));
                            messages.Add(() => Send(b, "OnCollisionEnter", new Collision { collider = a }));
                        }
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching)
            {
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b))
                {
                    messages.Add(() => Send(a, "OnTriggerExit", b));
                    messages.Add(() => Send(b, "OnTriggerExit", a));
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach (Action message in messages)
            {
                message();
            }
        }

        /// <summary>Sends the message to the collider's object and to its Rigidbody's object.</summary>
        private static void Send(Collider target, string message, object argument)
        {
            List<GameObject> receivers = new List<GameObject> { target.gameObject };
            Rigidbody body = target.GetComponentInParent<Rigidbody>();
            if (body != null && body.gameObject != target.gameObject)
            {
                receivers.Add(body.gameObject);
            }
            foreach (GameObject go in receivers)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        Call(mb, message, argument);
                    }
                }
            }
        }

        /// <summary>
        /// Instantiate: a deep copy of the object and its children. Serialized fields (public or
        /// [SerializeField]; arrays, lists and [Serializable] classes by value) are copied, and a
        /// reference to an object inside the copied hierarchy points at its copy.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try
            {
                copy = CopyObject(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from)
                    {
                        CopyFields(from, pair.Value, map);
                        if (from is Behaviour behaviour)
                        {
                            ((Behaviour)pair.Value).isEnabled = behaviour.isEnabled;
                        }
                    }
                }
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            finally
            {
                building--;
            }
            Sync(copy);
            return map[original];
        }

        private static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AddComponentInternal(c.GetType());
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObject(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Serialized(field))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        /// <summary>
        /// As the engine's serialization does, a serialized array, list, string or [Serializable]
        /// class field is never null: an empty one stands in for a null.
        /// </summary>
        private static void FillDefaults(object target, int depth)
        {
            // Nested serialized classes are filled at most five levels deep in this stub, while
            // Unity's serialization depth limit is ten.
            for (Type t = target.GetType(); depth < 5 && t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    Type type = field.FieldType;
                    if (!Serialized(field) || typeof(Object).IsAssignableFrom(type) || type.IsValueType)
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    if (value == null)
                    {
                        value = type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : type == typeof(string) ? "" : Activator.CreateInstance(type, true);
                        field.SetValue(target, value);
                    }
                    if (!type.IsArray && !(value is IList) && !(value is string))
                    {
                        FillDefaults(value, depth + 1);
                    }
                }
            }
        }

        /// <summary>A public or [SerializeField] field of a type that the engine serializes.</summary>
        private static bool Serialized(FieldInfo field)
        {
            return (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && !field.IsInitOnly && Serializable(field.FieldType);
        }

        private static bool Serializable(Type type)
        {
            if (type.IsArray)
            {
                return Serializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(type.GetGenericArguments()[0]);
            }
            // This accepts any struct and also arrays or lists of arrays or lists. Unity
            // serializes a custom struct only when it is marked [Serializable], and it skips
            // fields holding nested arrays or lists.
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object obj)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            object instance = value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(value.GetType(), true)
                : RuntimeHelpers.GetUninitializedObject(value.GetType());
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
