using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the parts of Unity's player and editor: builds the boot objects, prefabs and scenes the
/// editor would have saved, and runs the player's commands. It holds no game rule.
/// </summary>
public static partial class Host
{
    /// Where printed lines go as they come (Program: the console); Exec also returns them.
    public static Action<string> output;
    static readonly StringBuilder _out = new StringBuilder();

    static void Print(string line)
    {
        _out.AppendLine(line);
        output?.Invoke(line);
    }

    static string Flush()
    {
        var s = _out.ToString();
        _out.Clear();
        return s;
    }

    /// <summary>
    /// Starts afresh: PlayerPrefs kept in prefsFile (memory only when null), the prefabs and scenes
    /// registered, the boot objects made, then `openning` loaded. Returns what was printed.
    /// </summary>
    public static string Boot(string prefsFile = null)
    {
        _out.Clear();
        Player.Reset();
        Player.log = Print;
        PlayerPrefs.file = prefsFile;
        Player.Build(Prefabs);
        Scenes();
        Player.Build(BootObjects);
        SceneManager.LoadScene("openning");
        Player.Step();
        return Flush();
    }

    /// <summary>
    /// Runs one command line (DESIGN.md section 4) and returns what it printed.
    /// </summary>
    public static string Exec(string line)
    {
        _out.Clear();
        var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return "";
        try
        {
            switch (a[0])
            {
                case "scene": SceneManager.LoadScene(a[1]); Player.Step(); break;
                case "wait": Player.Run(F(a[1])); break;
                case "tap": Touch(new Vector2(F(a[1]), F(a[2])), 0); break;
                case "hold": Touch(new Vector2(F(a[1]), F(a[2])), F(a[3])); break;
                case "shoot":
                    var go = Find(a[1], true);
                    if (go == null) { Print("no active object " + a[1]); break; }
                    Touch(Camera.main.WorldToScreenPoint(go.transform.position), 0);
                    break;
                case "click":
                    var b = Find(a[1], false);
                    if (b == null) Print("no active object " + a[1]); else EventSystem.Click(b);
                    break;
                case "ui":
                    foreach (var t in Object.FindObjectsOfType<Text>()) Print(t.name + ": " + t.text.Replace("\n", "\\n"));
                    break;
                case "prefs":
                    foreach (var kv in Prefs()) Print(kv.Key + " = " + kv.Value);
                    break;
                case "seed": UnityEngine.Random.InitState(int.Parse(a[1])); break;
                case "drag":
                    var d = Find(a[1], false);
                    if (d == null) Print("no active object " + a[1]); else Drag(d, F(a[2]), F(a[3]));
                    break;
                case "pos":
                    var r = Find(a[1], false)?.GetComponent<RectTransform>();
                    Print(r == null ? "no active object " + a[1] : a[1] + ": " + r.anchoredPosition.x.ToString(CultureInfo.InvariantCulture) + " " + r.anchoredPosition.y.ToString(CultureInfo.InvariantCulture));
                    break;
                default: Print("unknown command: " + a[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            Print("bad command: " + line);
        }
        return Flush();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// A touch began at a screen point, held (Stationary) for seconds, ended on the next frame.
    static void Touch(Vector2 p, float seconds)
    {
        Input.SetTouch(p, TouchPhase.Began);
        Player.Step();
        if (seconds > 0) Player.Run(seconds);
        Input.SetTouch(p, TouchPhase.Ended);
        Player.Step();
        Input.ClearTouch();
    }

    /// A press on a UI object, moved dx UI units over seconds of frames, then released.
    static void Drag(GameObject go, float dx, float seconds)
    {
        EventSystem.Press(go);
        int n = Mathf.Max(1, Mathf.RoundToInt(seconds / Player.frameTime));
        for (int i = 0; i < n; i++)
        {
            if (dx != 0) EventSystem.Drag(go, new Vector2(dx / n, 0));
            Player.Step();
        }
        EventSystem.Release(go, dx == 0);
        Player.Step();
    }

    /// The active object of that name ("name#2": the second one); for a shot, failing that, the
    /// first one whose name starts with it and has a collider on (a pooled soldier: "enemy").
    public static GameObject Find(string name, bool shot = false)
    {
        int n = 1, h = name.LastIndexOf('#');
        if (h > 0 && int.TryParse(name.Substring(h + 1), out n)) name = name.Substring(0, h);
        else n = 1;
        var all = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList();
        return all.Where(g => g.name == name).Skip(n - 1).FirstOrDefault() ?? (shot ? all.FirstOrDefault(g => g.name.StartsWith(name)
            && g.GetComponentsInChildren<Collider>().Any(c => c.enabled)) : null);
    }

    /// PlayerPrefs has no listing in Unity's API: its stand-in's store is read.
    static IEnumerable<KeyValuePair<string, object>> Prefs()
    {
        var f = typeof(PlayerPrefs).GetField("_d", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        return ((Dictionary<string, object>)f.GetValue(null)).OrderBy(kv => kv.Key);
    }

    // ---- helpers that make what the editor would have saved ----

    static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component => Go(name, parent, x, y, z).AddComponent<T>();

    static RectTransform Rt(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40)
    {
        var r = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        if (parent != null) r.SetParent(parent, false);
        r.anchoredPosition = new Vector2(x, y);
        r.sizeDelta = new Vector2(w, h);
        return r;
    }

    static T Ui<T>(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40) where T : Component
        => Rt(name, parent, x, y, w, h).gameObject.AddComponent<T>();

    static Text Txt(string name, Transform parent, string s = "", float x = 0, float y = 0)
    {
        var t = Ui<Text>(name, parent, x, y, 200, 40);
        t.text = s;
        return t;
    }

    static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 40, string sprite = null)
    {
        var i = Ui<Image>(name, parent, x, y, w, h);
        i.sprite = Spr(sprite ?? "ui/" + name);
        return i;
    }

    /// A button with an image, a label and the listener the inspector would hold.
    static Button Btn(string name, Transform parent, Object target, string method, float x = 0, float y = 0, string label = null)
    {
        var g = Img(name, parent, x, y, 120, 60).gameObject;
        var b = g.AddComponent<Button>();
        if (target != null) b.onClick.AddPersistentListener(target, method);
        if (label != null) Txt(name + "Label", g.transform, label);
        return b;
    }

    static GameObject Off(GameObject g) { g.SetActive(false); return g; }
    static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }

    static Sprite Spr(string path) => Resources.Load<Sprite>(path);
    static Sprite[] Sprs(string path, int n) => Enumerable.Range(0, n).Select(i => Spr(path + i)).ToArray();
    static AudioClip Clip(string name, float length = 0.3f) => AudioClip.Create(name, length);
    static Vector2 V2(float x, float y) => new Vector2(x, y);
    static Vector3 V3(float x, float y, float z) => new Vector3(x, y, z);

    /// A prefab: made (inside Player.Build), then registered so it leaves the scene.
    static T Prefab<T>(string path, T root) where T : Object
    {
        Resources.Register(path, root is Component c ? c.gameObject : (Object)root);
        return root;
    }
}
