// Stands in for Unity's UnityEvents: runtime listeners plus serialized (persistent) target/method calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> _persistent = new List<PersistentCall>();

        // What the editor stores for a listener set in the inspector; copied and retargeted on Instantiate.
        public void AddPersistentListener(Object target, string methodName)
        {
            _persistent.Add(new PersistentCall { target = target, methodName = methodName });
        }

        // A public method taking the event's argument, or else taking nothing.
        protected void InvokePersistent(Type argType, object arg)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            foreach (var p in _persistent.ToArray())
            {
                if (p.target == null) continue;
                var t = p.target.GetType();
                var m = argType == null ? null : t.GetMethod(p.methodName, flags, null, new[] { argType }, null);
                if (m != null) m.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, new[] { arg }, null);
                else t.GetMethod(p.methodName, flags, null, Type.EmptyTypes, null)?.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);

        public void Invoke()
        {
            InvokePersistent(null, null);
            foreach (var c in _calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Only persistent listeners run here; this stub's UnityEvent&lt;T0&gt; has no AddListener,
        /// unlike Unity's, which also calls runtime listeners added in code.
        /// </summary>
        public void Invoke(T0 arg0) => InvokePersistent(typeof(T0), arg0);
    }
}
