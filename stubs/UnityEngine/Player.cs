// Stands in for Unity's player loop: frames, script messages, coroutines, scene building.
// Host API (for the host program and tests; game code does not use it):
//   Player.Step()                 one frame of Player.frameTime (default 1/30 s)
//   Player.Run(seconds)           frames until that much unscaled time has passed
//   Player.onFrameEnd             after each frame's Starts, Updates, LateUpdates and coroutines
//   Player.Reset() / onReset      destroy every object and asset, clear Input, Time, PlayerPrefs
//                                 (memory only, file detached), Resources, Social; then raise onReset
//   Player.log                    receives Debug.Log*/print lines and script exceptions
//   Player.Build(build)           objects made inside get Awake, then OnEnable, once build returns
//   SceneManager.Register(name, build); Resources.Register(path, asset); Resources.folder
//   Input.SetTouch(pos, phase) / ClearTouch(); EventSystem.Click/Press/Drag/Release(go)
//   animator.AddClip(state, length, endEvent); PlayerPrefs.file; Screen.width/height;
//   AudioClip.Create(name, length)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        public static float frameTime = 1f / 30f;
        public static event System.Action onFrameEnd, onReset;
        public static System.Action<string> log = Console.WriteLine;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool inFrame;
        static List<Component> _built;
        static int _building;
        static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step()
        {
            inFrame = true;
            Time.Advance(frameTime);
            SceneManager.Tick();
            var comps = objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g._components).OfType<Behaviour>().ToArray();
            foreach (var b in comps)
                if (b._onEnabled && !b._started && !b._destroyed) { b._started = true; Send(b, "Start"); }
            foreach (var b in comps)
                if (b._onEnabled && b._started && !b._destroyed) Send(b, "Update");
            RunCoroutines(false);
            foreach (var b in comps)
                if (b._onEnabled && b._started && !b._destroyed) Send(b, "LateUpdate");
            RunCoroutines(true);
            try { onFrameEnd?.Invoke(); }
            catch (Exception e) { log(e.ToString()); }
            SceneManager.EndFrame();
            inFrame = false;
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / frameTime - 1e-3); n > 0; n--) Step();
        }

        public static void Build(System.Action build)
        {
            if (_building++ == 0) _built = new List<Component>();
            try { build(); }
            finally { _building--; }
            if (_building > 0) return;
            var list = _built;
            _built = null;
            foreach (var c in list) c._deferred = false;
            Activate(list);
        }

        public static void Reset()
        {
            foreach (var go in objects.ToArray())
                if (!go._destroyed && go.transform._parent == null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            _building = 0;
            Time.Reset();
            Input.ClearTouch();
            PlayerPrefs.Clear();
            Resources.Clear();
            SceneManager.Reset();
            Social.Reset();
            onReset?.Invoke();
        }

        internal static void Created(Component c)
        {
            if (_building == 0) return;
            c._deferred = true;
            _built.Add(c);
        }

        static bool Ready(Component c) => !c._destroyed && !c._deferred && !c._go._asset && c._go.activeInHierarchy;

        // Awake for the components not yet awake, then OnEnable for the enabled ones.
        internal static void Activate(IList<Component> comps)
        {
            // Every Awake in the list runs before any OnEnable. Unity calls each script's OnEnable
            // right after that script's own Awake, so an OnEnable here can see scripts that would
            // not yet be awake in Unity.
            foreach (var c in comps)
                if (!c._awoken && Ready(c)) { c._awoken = true; Send(c, "Awake"); }
            foreach (var c in comps)
                if (c._awoken && c is Behaviour b && b.enabled && !b._onEnabled && Ready(c)) { b._onEnabled = true; Send(b, "OnEnable"); }
        }

        internal static void Deactivate(IList<Component> comps)
        {
            foreach (var c in comps)
            {
                if (c is Behaviour b && b._onEnabled) { b._onEnabled = false; Send(b, "OnDisable"); }
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
        }

        internal static void ActiveChanged(GameObject go, bool on)
        {
            var comps = go.Tree(false).SelectMany(g => g._components).ToList();
            if (on) Activate(comps); else Deactivate(comps);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b._go == null || !b._awoken || !Ready(b)) return;
            if (b.enabled && !b._onEnabled) { b._onEnabled = true; Send(b, "OnEnable"); }
            else if (!b.enabled && b._onEnabled) { b._onEnabled = false; Send(b, "OnDisable"); }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go._destroyed) return;
            var tree = go.Tree(true);
            var comps = tree.SelectMany(g => g._components).ToList();
            Deactivate(comps);
            foreach (var c in comps) if (c._awoken) Send(c, "OnDestroy");
            go.transform._parent?._children.Remove(go.transform);
            foreach (var g in tree) Kill(g);
        }

        internal static void Kill(GameObject g)
        {
            g._destroyed = true;
            foreach (var c in g._components) c._destroyed = true;
            objects.Remove(g);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            if (_methods.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return _methods[(t, name)] = m;
        }

        // Calls a parameterless method by name, as Unity sends its messages; exceptions are logged.
        internal static void Send(object target, string name)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return;
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { log(e.ToString()); }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame) continue;
                // A yielded Coroutine, like any other value not matched below, falls to the last
                // case and resumes on the next frame. Unity instead waits until that coroutine has
                // finished.
                bool ready = co.wait switch
                {
                    WaitForEndOfFrame _ => true,
                    WaitForSeconds _ => co.frame < Time.frameCount && Time._time >= co.until - 1e-6,
                    AsyncOperation a => a.isDone,
                    _ => co.frame < Time.frameCount
                };
                if (ready) Resume(co);
            }
        }

        internal static void Resume(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    var e = co.stack.Peek();
                    bool more = e.MoveNext();
                    if (co.done) return;
                    if (!more) { co.stack.Pop(); continue; }
                    var y = e.Current;
                    if (y is IEnumerator n) { co.stack.Push(n); continue; }
                    co.wait = y;
                    co.frame = Time.frameCount;
                    if (y is WaitForSeconds w) co.until = Time._time + w.seconds;
                    return;
                }
            }
            catch (Exception ex) { log(ex.ToString()); }
            Stop(co);
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            coroutines.Remove(co);
        }
    }
}
