// Stands in for Unity's Time, Screen, Input (fed by the host), Debug and UnityException.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double _time, _unscaled, _level;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime => (float)_unscaled;
        /// <summary>
        /// This is the host-fed unscaled time, not wall-clock time as in Unity, so it moves only
        /// when the host advances frames.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaled;
        public static float timeSinceLevelLoad => (float)_level;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            _time += deltaTime;
            _level += deltaTime;
            _unscaled += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = _unscaled = _level = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed fields that code may overwrite. Unity reports the real screen size
        /// through read-only properties.
        /// </summary>
        public static int width = 2048, height = 1536;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    // One finger. A phase set by the host holds for the next frame; then Began and Moved become
    // Stationary, and an Ended touch is lifted.
    public static class Input
    {
        static Touch? _touch;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => _touch.HasValue ? 1 : 0;
        public static Touch GetTouch(int index) => _touch.Value;
        public static bool GetMouseButtonDown(int button) => button == 0 && _touch?.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && _touch?.phase >= TouchPhase.Ended;

        public static void SetTouch(Vector2 screenPos, TouchPhase phase)
        {
            _touch = new Touch { phase = phase };
            mousePosition = screenPos;
        }

        public static void ClearTouch() { _touch = null; }

        internal static void EndFrame()
        {
            if (_touch is Touch t)
                _touch = t.phase >= TouchPhase.Ended ? (Touch?)null : new Touch { phase = TouchPhase.Stationary };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Player.log(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Player.log("Warning: " + message);
        public static void LogError(object message) => Player.log("Error: " + message);
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
