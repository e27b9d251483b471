using System.Collections.Generic;
using UnityEngine;

namespace common {
	/// <summary>
	/// Calls onUpdate of every listener once a frame unless paused.
	/// </summary>
	public class TimerManager {
		private static TimerManager _instance;
		public static TimerManager instance {
			get {
				if (_instance == null) {
					_instance = new TimerManager ();
				}
				return _instance;
			}
		}

		public bool paused;
		private List<ITimerEvent> _listeners = new List<ITimerEvent> ();
		private List<ITimerEvent> _ticking = new List<ITimerEvent> ();
		private Ticker _ticker;

		public void addEventListeners (ITimerEvent e) {
			// The per-frame driver is made on first use and kept across scene loads.
			if (_ticker == null) {
				GameObject go = new GameObject ("TimerManager");
				Object.DontDestroyOnLoad (go);
				_ticker = go.AddComponent<Ticker> ();
			}
			if (!_listeners.Contains (e)) {
				_listeners.Add (e);
			}
		}

		public void removeEventListeners (ITimerEvent e) {
			_listeners.Remove (e);
		}

		void tick () {
			if (paused) {
				return;
			}
			// Ticks a copy, skipping listeners removed during this tick; ones added start next frame.
			_ticking.Clear ();
			_ticking.AddRange (_listeners);
			for (int i = 0; i < _ticking.Count; i++) {
				if (_listeners.Contains (_ticking [i])) {
					_ticking [i].onUpdate ();
				}
			}
		}

		class Ticker : MonoBehaviour {
			void Update () {
				instance.tick ();
			}

			// Only destroyed with everything else: the old listeners go with it.
			void OnDestroy () {
				if (_instance != null && _instance._ticker == this) {
					_instance = null;
				}
			}
		}
	}
}
