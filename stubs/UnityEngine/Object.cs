// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal string _name;
        internal bool _destroyed;

        public string name
        {
            get => this is Component c && c._go != null ? c._go._name : _name;
            set { if (this is Component c && c._go != null) c._go._name = value; else _name = value; }
        }

        static bool Null(Object o) => o is null || o._destroyed;
        public static bool operator ==(Object a, Object b) => Null(a) || Null(b) ? Null(a) && Null(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Null(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Player.objects.Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<T>().ToArray();

        public static void DontDestroyOnLoad(Object target)
        {
            // The flag is set on the root of the target's hierarchy even when a child is passed.
            // Unity only accepts root GameObjects, or components on them, and logs a warning
            // otherwise.
            var t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t._parent != null) t = t._parent;
            t._go._ddol = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal bool _active = true, _asset, _ddol;
        internal List<Component> _components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            _name = name;
            Player.objects.Add(this);
            // Only a Transform is attached, or a RectTransform when that type is listed. Every
            // other type in components is ignored, whereas Unity's constructor adds each listed
            // component.
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted here, while Unity throws when the tag being set is not defined in
        /// its tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform._parent == null || transform._parent._go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool before = activeInHierarchy;
            _active = value;
            if (before != activeInHierarchy) Player.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return t == typeof(RectTransform) ? ToRect() : transform;
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            return Attach((Component)Activator.CreateInstance(t, true));
        }

        internal Component Attach(Component c)
        {
            c._go = this;
            _components.Add(c);
            if (c is Transform tr && transform == null) transform = tr;
            Player.Created(c);
            if (!_asset && activeInHierarchy) Player.Activate(new[] { c });
            return c;
        }

        // Unity swaps the Transform for a RectTransform when a UI component needs one.
        RectTransform ToRect()
        {
            if (transform is RectTransform rt) return rt;
            var old = transform;
            rt = new RectTransform { _go = this, _parent = old._parent, _children = old._children, _pos = old._pos, _rot = old._rot, _scale = old._scale, _awoken = true };
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            foreach (var ch in rt._children) ch._parent = rt;
            _components[0] = transform = rt;
            old._destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

        public Component GetComponent(string type)
        {
            foreach (var c in _components)
                for (var k = c.GetType(); k != null; k = k.BaseType) if (k.Name == type) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return Tree(includeInactive).SelectMany(g => g._components).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t._parent)
                if (t._go.activeInHierarchy && t._go.GetComponent<T>() is T c) return c;
            return default;
        }

        // This object and its descendants, depth first; without `all`, only through active children.
        internal List<GameObject> Tree(bool all)
        {
            var list = new List<GameObject>();
            Walk(list, all);
            return list;
        }

        void Walk(List<GameObject> list, bool all)
        {
            list.Add(this);
            foreach (var c in transform._children) if (all || c._go._active) c._go.Walk(list, all);
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        internal bool _awoken, _deferred;

        public GameObject gameObject => _go;
        public Transform transform => _go?.transform;
        public string tag { set => _go.tag = value; }
        public T GetComponent<T>() => _go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        internal bool _onEnabled, _started;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled != value) { _enabled = value; Player.EnabledChanged(this); } }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Player.coroutines.Add(co);
            Player.Resume(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Player.Stop(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Player.coroutines.ToArray()) if (co.owner == this) Player.Stop(co);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
