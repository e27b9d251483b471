// Stands in for Unity's Animator (timed states with an end event) and audio (timed playback, silent).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    // A state is entered by Play(name) or by SetInteger(param, value) as the key "param=value".
    // States given a clip by the host (AddClip) end after its length, scaled by speed and timed by
    // updateMode; the end event, if any, is sent to the object's scripts like SendMessage.
    public class Animator : Behaviour
    {
        [Serializable] class Clip { public string key, endEvent; public float length; }
        [SerializeField] List<Clip> _clips = new List<Clip>();
        public float speed = 1;
        public AnimatorUpdateMode updateMode;
        string _state;
        Clip _cur;
        float _t;

        public void AddClip(string stateOrCondition, float length, string endEventMethod = null)
        {
            _clips.Add(new Clip { key = stateOrCondition, length = length, endEvent = endEventMethod });
        }

        public void Play(string stateName) => Enter(stateName);

        public void SetInteger(string name, int value)
        {
            if (_state != name + "=" + value) Enter(name + "=" + value);
        }

        void Enter(string key)
        {
            _state = key;
            _cur = _clips.Find(c => c.key == key);
            _t = 0;
        }

        void Update()
        {
            if (_cur == null) return;
            _t += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            if (_t < _cur.length) return;
            var ev = _cur.endEvent;
            _cur = null;
            if (ev != null)
                foreach (var c in gameObject._components.ToArray()) if (c is MonoBehaviour) Player.Send(c, ev);
        }

        // Unity puts a disabled animator back in its default state.
        void OnDisable() { _state = null; _cur = null; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, float length) => new AudioClip { _name = name, length = length };
    }

    // Plays in unscaled time for the clip's length (divided by pitch), or until Stop when looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        bool _playing;
        float _start, _offset;

        float pos => _offset + (Time.unscaledTime - _start) * pitch;
        public bool isPlaying => _playing && clip != null && (loop || pos < clip.length);

        public float time
        {
            set { _offset = value; _start = Time.unscaledTime; }
        }

        public void Play() { _playing = true; _start = Time.unscaledTime; }
        public void Stop() { _playing = false; _offset = 0; }
        void OnDisable() => Stop();
    }
}
