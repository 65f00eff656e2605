// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the frame
// loop, at their plainest. Not Unity's code: only what the plug-in, the example and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            T clone = Clone(original, parent);
            Transform t = clone is GameObject g ? g.transform : ((Component)(Object)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Copies the whole hierarchy under the original: every component is copied, references
        /// inside the hierarchy point at the copies, and plain [Serializable] data is copied too,
        /// so changing a clone leaves the original alone.
        /// </summary>
        private static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject root = original is GameObject go ? go : ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var objects = new List<GameObject>();
            foreach (GameObject g in root.transform.Hierarchy())
            {
                var copy = new GameObject(g.name) { m_activeSelf = g.m_activeSelf };
                copy.components.Clear();
                map[g] = copy;
                foreach (Component c in g.components)
                {
                    // Every field, private and non-serialized ones included, is carried over by
                    // this copy, whereas Unity's Instantiate copies only serialized fields and
                    // leaves the rest at their initial values.
                    var cc = (Component)c.MemberwiseClone();
                    map[c] = cc;
                    copy.components.Add(cc);
                }
                objects.Add(copy);
            }
            foreach (GameObject copy in objects)
            {
                foreach (Component cc in copy.components)
                {
                    CopyFields(cc, map);
                    cc.m_started = false;
                    cc.m_awake = false;
                    cc.m_coroutines = new List<Coroutine>();
                }
            }
            var rootCopy = (GameObject)map[root];
            rootCopy.name = root.name + "(Clone)";
            rootCopy.transform.m_parent = null;
            rootCopy.transform.parent = parent;
            foreach (GameObject copy in objects)
                copy.WakeUp();
            return (T)map[original];
        }

        private static void CopyFields(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == nameof(Component.m_coroutines))
                        continue;
                    f.SetValue(target, CopyValue(f.GetValue(target), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Object || value is Delegate)
                return value is Delegate ? null : value;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                map[value] = copy;
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsSerializable && !(value is IEnumerable))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                map[value] = copy;
                CopyFields(copy, map);
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once here: the object reads as null and OnDestroy runs before
            // Destroy returns, whereas Unity waits until the end of the current frame.
            if (!obj)
                return;
            if (obj is GameObject g)
            {
                foreach (GameObject child in g.transform.Hierarchy().ToList())
                {
                    foreach (Component c in child.components.ToList())
                    {
                        c.m_destroyed = true;
                        c.Call("OnDestroy");
                    }
                    child.m_destroyed = true;
                    GameObject.s_all.Remove(child);
                }
                g.transform.parent = null;
            }
            else if (obj is Component c)
            {
                c.m_destroyed = true;
                c.Call("OnDestroy");
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// Does nothing in this stub; in Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.s_all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => c).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool m_activeSelf = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            s_all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Turning the object on only sends Awake to components not yet awake; Unity would also
            // send OnEnable, and turning it off would send OnDisable, neither of which happens
            // here.
            m_activeSelf = value;
            WakeUp();
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy)
                c.Awaken();
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.m_destroyed).OfType<T>().FirstOrDefault();

        public Component AddComponent(Type type) => (Component)typeof(GameObject).GetMethod(nameof(AddComponent), Type.EmptyTypes).MakeGenericMethod(type).Invoke(this, null);

        internal void WakeUp()
        {
            if (activeInHierarchy)
                foreach (Component c in components.ToList())
                    c.Awaken();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool m_awake;
        internal bool m_started;
        internal List<Coroutine> m_coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Awaken()
        {
            if (m_awake)
                return;
            m_awake = true;
            Call("Awake");
        }

        /// <summary>
        /// Sends one of Unity's messages (Awake, Start, Update, OnDestroy) when the script has it,
        /// whatever its access.
        /// </summary>
        internal void Call(string message)
        {
            var key = (GetType(), message);
            if (!s_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_messages[key] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown by the message is rethrown to the caller with its original
                // stack, whereas Unity logs it and carries on.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(routine);
            m_coroutines.Add(c);
            c.Advance(0f);
            return c;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class ScriptableObject : Object
    {
    }
}
