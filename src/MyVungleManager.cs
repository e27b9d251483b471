/// <summary>
/// The game's wrapper of the Vungle ads: one ad at a time, with a start and a finish callback.
/// </summary>
public class MyVungleManager {
	private static MyVungleManager _instance;
	public static MyVungleManager instance {
		get {
			if (_instance == null) {
				_instance = new MyVungleManager ();
			}
			return _instance;
		}
	}

	System.Action _onStart;
	System.Action<AdFinishedEventArgs> _onFinish;

	MyVungleManager () {
		Vungle.onAdStartedEvent += onAdStarted;
		Vungle.onAdFinishedEvent += onAdFinished;
	}

	public void playAd (System.Action onStart, System.Action<AdFinishedEventArgs> onFinish) {
		_onStart = onStart;
		_onFinish = onFinish;
		Vungle.playAd ();
	}

	void onAdStarted () {
		System.Action f = _onStart;
		_onStart = null;
		if (f != null) {
			f ();
		}
	}

	// Each finish callback runs once.
	void onAdFinished (AdFinishedEventArgs args) {
		System.Action<AdFinishedEventArgs> f = _onFinish;
		_onFinish = null;
		if (f != null) {
			f (args);
		}
	}
}
