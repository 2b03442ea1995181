// Stand-in for Unity: objects, game objects, components and behaviours. Not Unity's code;
// it does what the game's scripts ask of the engine, as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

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

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Gives the bare name here, while Unity's ToString adds the type in parentheses, as in
            // "Player (UnityEngine.GameObject)".
            return name;
        }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                Host.destroyQueue.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A child object passed here marks its root instead; Unity applies DontDestroyOnLoad
            // only to root objects and leaves a child in its scene.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.scene = -1;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Copy(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Copy(original, parent);
        }

        private static Object Copy(Object original, Transform parent)
        {
            // A ScriptableObject original is neither a GameObject nor a Component, so this cast
            // throws for it, while Unity's Instantiate copies ScriptableObjects as well.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CopyHierarchy(map, parent);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from)
                {
                    FieldCopier.CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.Activate();
            return original is GameObject ? copy : map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Resources.FindObjectsOfTypeAll<T>().FirstOrDefault(o => o is Component c ? c.gameObject.activeInHierarchy : o is GameObject g ? g.activeInHierarchy : true);
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int scene;
        internal bool asset;
        private bool _activeSelf = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            asset = Host.buildingAssets;
            scene = Host.sceneBeingBuilt >= 0 ? Host.sceneBeingBuilt : SceneManagement.SceneManager.activeScene;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (var type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => !destroyed && !asset && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }
            bool before = activeInHierarchy;
            _activeSelf = value;
            bool after = activeInHierarchy;
            if (!before && after)
            {
                Activate();
            }
            else if (before && !after)
            {
                Deactivate();
            }
        }

        internal void Activate()
        {
            if (!activeInHierarchy || Host.sceneBeingBuilt >= 0 && scene == Host.sceneBeingBuilt && Host.deferAwake)
            {
                return;
            }
            foreach (var c in components.ToList())
            {
                if (c is Behaviour b && !c.destroyed)
                {
                    b.Wake();
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Activate();
            }
        }

        internal void Deactivate()
        {
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Deactivate();
                }
            }
            foreach (var c in components.ToList())
            {
                if (c is Behaviour b)
                {
                    b.Sleep();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rect = new RectTransform();
                rect.gameObject = this;
                transform.MoveTo(rect);
                components[components.IndexOf(transform)] = rect;
                transform = rect;
                return rect;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour b && activeInHierarchy && !(Host.deferAwake && scene == Host.sceneBeingBuilt))
            {
                b.Wake();
            }
            return component;
        }

        internal Component AddCopy(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            return transform.GetComponentInParent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transform.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// The argument is compared as a whole name here, so "Parent/Child" only matches an object
        /// with that exact name, while Unity's Find treats a slash as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// A message that no component answers is dropped silently here, while Unity's SendMessage
        /// logs an error by default when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var c in components.ToList())
            {
                if (c is Behaviour b && !c.destroyed)
                {
                    Messages.Call(b, methodName);
                }
            }
        }

        internal GameObject CopyHierarchy(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name, transform is RectTransform);
            copy.asset = false;
            copy.tag = tag;
            copy._activeSelf = _activeSelf;
            copy.scene = parent != null ? parent.root.gameObject.scene : SceneManagement.SceneManager.activeScene;
            map[this] = copy;
            map[transform] = copy.transform;
            transform.CopyValuesTo(copy.transform);
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (var c in components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                map[c] = copy.AddCopy((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyHierarchy(map, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject
        {
            get => _gameObject;
            internal set => _gameObject = value;
        }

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

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(transform, result, includeInactive);
            return result.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> result, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            result.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in t.children)
            {
                Collect(child, result, includeInactive);
            }
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;
        internal bool awoken;
        internal bool started;
        internal bool onEnableCalled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (value && gameObject.activeInHierarchy)
                {
                    Wake();
                }
                else if (!value)
                {
                    Sleep();
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
            }
            if (_enabled && !onEnableCalled && !destroyed && gameObject.activeInHierarchy)
            {
                onEnableCalled = true;
                Messages.Call(this, "OnEnable");
            }
        }

        internal void Sleep()
        {
            if (onEnableCalled)
            {
                onEnableCalled = false;
                if (this is MonoBehaviour mb)
                {
                    // Setting enabled to false reaches this same step, so disabling a behaviour
                    // drops its coroutines in this stub; Unity keeps coroutines running when only
                    // the component is disabled and stops them when the object is deactivated or
                    // destroyed.
                    mb.coroutines.Clear();
                }
                Messages.Call(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Messages.Find(GetType(), methodName).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (var c in coroutines)
            {
                c.done = true;
            }
            coroutines.Clear();
        }
    }

    /// <summary>Calls a component's message methods by name, private ones and those of base classes too.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            lock (cache)
            {
                if (!cache.TryGetValue((type, name), out var method))
                {
                    for (Type t = type; t != null && method == null; t = t.BaseType)
                    {
                        method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
                    }
                    cache[(type, name)] = method;
                }
                return method;
            }
        }

        internal static void Call(Component c, string name)
        {
            var method = Find(c.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(c, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    /// <summary>Copies the serialized fields of a component to its copy, as Instantiate does.</summary>
    internal static class FieldCopier
    {
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsNotSerialized
                        || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
                case Events.UnityEventBase e:
                    return e.CopyWith(o => map.TryGetValue(o, out var copy) ? copy : o);
            }
            Type type = value.GetType();
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
