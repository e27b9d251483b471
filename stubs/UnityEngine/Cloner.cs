// Stands in for Unity's Instantiate: copies a GameObject hierarchy and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            // Only a GameObject or a Component can be cloned here. Any other Object leaves src
            // null, and Make then throws a NullReferenceException, whereas Unity's Instantiate
            // also copies assets such as a ScriptableObject.
            var src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            var root = Make(src, null, map);
            foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            root._name = src._name + "(Clone)";
            root._active = src._active;
            if (root._active) Player.ActiveChanged(root, true);
            return map[original];
        }

        // The root is made inactive so that no message runs before every field is copied.
        static GameObject Make(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src._name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g._active = parent != null && src._active;
            g.tag = src.tag;
            if (parent != null) { g.transform._parent = parent; parent._children.Add(g.transform); }
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (var c in src._components)
                if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var ch in src.transform._children) Make(ch._go, g.transform, map);
            return g;
        }

        // Unity's rule: public or [SerializeField], not [NonSerialized], of a serializable type.
        static FieldInfo[] Fields(Type t)
        {
            if (_fields.TryGetValue(t, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            return _fields[t] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Plain(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Plain(t.GetGenericArguments()[0]);
            return Plain(t);
        }

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || t.IsValueType && t.Assembly == typeof(Object).Assembly
            || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null stays null here, even in a field of a serializable class type, whereas
            // Unity's Instantiate puts a new default instance there.
            if (v == null || v is string || depth > 10) return depth > 10 ? null : v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList l && t.IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in l) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            // The copy keeps the value's own runtime class, whereas Unity rebuilds a plain
            // serializable class field as its declared type and drops subclass data.
            var c = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
