// Stands in for Unity's scene loading: scenes are builders the host registers.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Code here has to poll isDone: Unity's AsyncOperation also raises a completed event when it
    /// finishes, and this stub has none.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Dictionary<string, System.Action> _builders = new Dictionary<string, System.Action>();
        static List<AsyncOperation> _ops = new List<AsyncOperation>();
        static string _active = "", _pending;

        public static void Register(string name, System.Action build) { _builders[name] = build; }

        /// <summary>
        /// The returned scene carries only its name, which is empty until the first load. Unity's
        /// Scene also gives path, buildIndex and load state.
        /// </summary>
        public static Scene GetActiveScene() => new Scene { name = _active };

        // During a frame the load happens at its end, as Unity loads on the next frame.
        public static void LoadScene(string sceneName)
        {
            if (Player.inFrame) _pending = sceneName; else Load(sceneName);
        }

        // Progress rises to 0.9 over three frames; the scene loads at the end of the first frame
        // that finds it there with allowSceneActivation set.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            _ops.Add(op);
            return op;
        }

        internal static void Tick()
        {
            foreach (var op in _ops) op.progress = System.Math.Min(0.9f, op.progress + 0.3f);
        }

        internal static void EndFrame()
        {
            var op = _ops.Find(o => o.progress >= 0.9f && o.allowSceneActivation);
            if (op != null)
            {
                _ops.Remove(op);
                Load(op.scene);
                op.progress = 1;
                op.isDone = true;
            }
            else if (_pending != null)
            {
                var name = _pending;
                _pending = null;
                Load(name);
            }
        }

        static void Load(string name)
        {
            if (!_builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return;
            }
            foreach (var go in Player.objects.ToArray())
                if (!go._destroyed && !go._ddol && go.transform._parent == null) Player.DestroyNow(go);
            Time._level = 0;
            _active = name;
            Player.Build(build);
        }

        internal static void Reset()
        {
            _ops.Clear();
            _active = "";
            _pending = null;
        }
    }
}
