using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays _spriteList on the UI image spr at frameRate frames a second (unscaled time).
/// </summary>
public class ImageAnimation : MonoBehaviour {
	public Image spr;
	public Sprite[] _spriteList = new Sprite[0];
	public float frameRate = 15;
	int _count;
	bool _reverse;
	System.Action _onComplete;
	bool _playing;
	int _played;
	float _time;

	/// <summary>
	/// count -1 loops; onComplete runs after count passes.
	/// </summary>
	public void play (int count, bool reverse = false, System.Action onComplete = null, int eventIdx = -1) {
		_count = count;
		_reverse = reverse;
		_onComplete = onComplete;
		_played = 0;
		_playing = true;
		restart ();
	}

	/// <summary>
	/// Stops playing; callComplete runs onComplete as if it had ended.
	/// </summary>
	public void stop (bool callComplete) {
		_playing = false;
		if (callComplete && _onComplete != null) {
			_onComplete ();
		}
	}

	void restart () {
		_time = 0;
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
		_time += Time.unscaledDeltaTime;
		int f = (int)(_time * frameRate);
		show (f);
		if (f >= _spriteList.Length) {
			if (_count > 0 && ++_played >= _count) {
				_playing = false;
				if (_onComplete != null) {
					_onComplete ();
				}
			} else {
				restart ();
			}
		}
	}
}
