// Stands in for Unity's PlayerPrefs (memory, or a file the host names) and Resources (registered assets, text files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _d = new Dictionary<string, object>();
        static string _file;

        // Setting it loads the prefs from that file (lines key=type:value); every change is saved there.
        public static string file
        {
            set
            {
                _file = value;
                _d.Clear();
                if (value == null || !File.Exists(value)) return;
                foreach (var line in File.ReadAllLines(value))
                {
                    int eq = line.IndexOf('='), colon = line.IndexOf(':', eq + 1);
                    if (eq < 0 || colon < 0) continue;
                    string k = Uri.UnescapeDataString(line.Substring(0, eq)), type = line.Substring(eq + 1, colon - eq - 1), v = line.Substring(colon + 1);
                    _d[k] = type == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)float.Parse(v, CultureInfo.InvariantCulture);
                }
            }
        }

        public static int GetInt(string key) => _d.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => _d.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        /// <summary>
        /// Every set writes the whole file at once, whereas Unity's PlayerPrefs writes to disk only
        /// on Save or on quit.
        /// </summary>
        static void Set(string key, object value) { _d[key] = value; Save(); }

        public static void Save()
        {
            if (_file == null) return;
            File.WriteAllLines(_file, _d.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + (kv.Value is int i ? "int:" + i.ToString(CultureInfo.InvariantCulture)
                : "float:" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture))));
        }

        internal static void Clear() { _d.Clear(); _file = null; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        // A GameObject (and its hierarchy) becomes an asset: out of the scene, no messages, kept by scene loads.
        public static void Register(string path, Object asset)
        {
            _assets[path] = asset;
            var go = asset as GameObject;
            if (go != null)
                foreach (var g in go.Tree(true)) { g._asset = true; Player.objects.Remove(g); }
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        static Object Load(string path, Type type)
        {
            if (_assets.TryGetValue(path, out var a))
                return type.IsInstanceOfType(a) ? a : a is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
            if (type == typeof(TextAsset))
                foreach (var ext in new[] { ".json", ".txt" })
                {
                    var f = Path.Combine(folder, path + ext);
                    if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { _name = Path.GetFileName(path) };
                }
            // Missing art: a blank placeholder, kept so later loads return the same one.
            var key = type.Name + ":" + path;
            // Unity's Resources.Load gives null for a missing path. This stub instead makes a
            // placeholder for Sprite, AudioClip, Material and SpriteRenderer, and gives null for
            // other types.
            if (_assets.TryGetValue(key, out a)) return a;
            string name = Path.GetFileName(path);
            Object p = null;
            if (type == typeof(Sprite)) p = new Sprite { _name = name };
            else if (type == typeof(AudioClip)) p = AudioClip.Create(name, 0);
            else if (type == typeof(Material)) p = new Material { _name = name };
            else if (type == typeof(SpriteRenderer))
            {
                var go = new GameObject(name);
                go._active = false;
                Register(key, go);
                p = go.AddComponent<SpriteRenderer>();
                ((SpriteRenderer)p).sprite = new Sprite { _name = name };
            }
            if (p != null) _assets[key] = p;
            return p;
        }

        internal static void Clear()
        {
            foreach (var a in _assets.Values)
                (a as GameObject ?? (a as Component)?.gameObject)?.Tree(true).ForEach(Player.Kill);
            _assets.Clear();
        }
    }
}
