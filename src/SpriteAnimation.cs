using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Plays _spriteList on spr at frameRate frames a second (scaled time).
/// </summary>
public class SpriteAnimation : MonoBehaviour {
	public SpriteRenderer spr;
	public Sprite[] _spriteList = new Sprite[0];
	public float frameRate = 15;
	int _count;
	bool _reverse;
	int _eventIdx;
	UnityAction<GameObject> _onComplete;
	System.Action _onEvent;
	bool _playing;
	bool _evented;
	int _played;
	float _time;

	/// <summary>
	/// count -1 loops. onEvent fires at frame eventIdx, or at the end of the pass when there are
	/// fewer frames; onComplete gets this object after count passes.
	/// </summary>
	public void play (int count, bool reverse, UnityAction<GameObject> onComplete, int eventIdx = -1, System.Action onEvent = null) {
		_count = count;
		_reverse = reverse;
		_onComplete = onComplete;
		_eventIdx = eventIdx;
		_onEvent = onEvent;
		_played = 0;
		_playing = true;
		restart ();
	}

	void restart () {
		_time = 0;
		_evented = false;
		show (0);
	}

	void show (int f) {
		int n = _spriteList.Length;
		if (f < n) {
			spr.sprite = _spriteList [_reverse ? n - 1 - f : f];
		}
	}

	void Update () {
		if (!_playing) {
			return;
		}
		_time += Time.deltaTime;
		int n = _spriteList.Length;
		int f = (int)(_time * frameRate);
		show (f);
		if (!_evented && _eventIdx >= 0 && (f >= _eventIdx || f >= n)) {
			_evented = true;
			if (_onEvent != null) {
				_onEvent ();
			}
		}
		// A pass ends once its last frame has been shown for a frame's time; with no frames, at once.
		if (f >= n) {
			if (_count > 0 && ++_played >= _count) {
				_playing = false;
				if (_onComplete != null) {
					_onComplete (gameObject);
				}
			} else {
				restart ();
			}
		}
	}
}
