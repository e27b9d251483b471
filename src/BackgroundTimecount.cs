/*
 * Counts down three timers in unscaled seconds so they run even when the game's time scale is
 * changed: a 24-hour reset that refills the daily video-reward allowance, the gift cooldown and
 * the video cooldown. The counters are loaded from PlayerPrefs in Awake and written back by Record
 * and OnDestroy, while the allowance and the gift flag are saved whenever their setters run.
 * GameSetting calls onGetVideoCoin and onGetGift when the player claims those rewards.
 */
using UnityEngine;

public class BackgroundTimeCount : MonoBehaviour {
	private static BackgroundTimeCount _instance;
	public static BackgroundTimeCount instance{ get { return _instance; } }
	private float _counter24;
	public float counter24{ get { return _counter24; } }
	private float _videoCounter;
	public float videoCounter{ get { return _videoCounter; } }
	private int _videoAvailableTime;
	public int videoAvailableTime{
		get{ return _videoAvailableTime; }
		set {
			_videoAvailableTime = value;
			PlayerPrefs.SetInt (Config.CACHE_VIDEO_TIME, value);
		}
	}
	/// <summary>
	/// Saved inverted under CACHE_NONE_GIFT, where 0 means available, so a missing key reads as
	/// available.
	/// </summary>
	private bool _giftAvailable = true;
	public bool giftAvailable{ 
		get{ return _giftAvailable; }
		set{ 
			_giftAvailable = value;
			PlayerPrefs.SetInt (Config.CACHE_NONE_GIFT, _giftAvailable ? 0 : 1);
		}
	}
	private float _giftCouter;
	public float giftCouter{ get { return _giftCouter; } }

	public static float day = 86400;

	/// <summary>
	/// A second instance throws instead of replacing the first.
	/// </summary>
	public void Awake(){
		if (_instance != null) {
			throw new System.Exception ("backgroundTimeCount is a singleton");
		}
		_instance = this;


		_videoAvailableTime = PlayerPrefs.GetInt (Config.CACHE_VIDEO_TIME);
		// A missing key reads as 0, so on a first run Update at once refills the allowance and
		// starts a fresh day.
		_counter24 = PlayerPrefs.GetFloat (Config.CACHE_24COUNTER);
		_giftCouter = PlayerPrefs.GetFloat (Config.CACHE_GIFT_COUNTER);
		_videoCounter = PlayerPrefs.GetFloat (Config.CACHE_VIDEO_COUNTER);
		_giftAvailable = PlayerPrefs.GetInt (Config.CACHE_NONE_GIFT) == 0 ? true : false;


	}
	public void Update(){
		_counter24 -= Time.unscaledDeltaTime;
		// On expiry the daily count is set to, not added to, videoCoinEachDay, e.g. 3, and the day
		// restarts at 86400 s.
		if (_counter24 <= 0) {
			_counter24 = day;
			videoAvailableTime = GameManager.instance.setting.videoCoinEachDay;
		}
		if (!_giftAvailable) {
			_giftCouter -= Time.unscaledDeltaTime;
			if (giftCouter <= 0) {
				giftAvailable = true;
			}
		}
		if (_videoCounter > 0) {
			_videoCounter -= Time.unscaledDeltaTime;
		}
	}
	public void onGetGift(){
		giftAvailable = false;
		_giftCouter = day;
		PlayerPrefs.SetFloat (Config.CACHE_GIFT_COUNTER, _giftCouter);
	}
	/// <summary>
	/// Returns false when no uses are left; otherwise uses one and starts the videoCoinCD cooldown,
	/// saving both.
	/// </summary>
	public bool onGetVideoCoin(){
		if (_videoAvailableTime <= 0) {
			return false;
		} else {
			videoAvailableTime = _videoAvailableTime - 1;
		}
		_videoCounter = GameManager.instance.setting.videoCoinCD;
		PlayerPrefs.SetFloat (Config.CACHE_VIDEO_COUNTER, _videoCounter);
		return true;
	}

	public void OnDestroy(){
		PlayerPrefs.SetInt (Config.CACHE_VIDEO_TIME, _videoAvailableTime);
		PlayerPrefs.SetFloat (Config.CACHE_VIDEO_COUNTER, _videoCounter);
		PlayerPrefs.SetFloat (Config.CACHE_24COUNTER, _counter24);
		PlayerPrefs.SetFloat (Config.CACHE_GIFT_COUNTER, _giftCouter);
	}
	public void Record(){
		PlayerPrefs.SetInt (Config.CACHE_VIDEO_TIME, _videoAvailableTime);
		PlayerPrefs.SetFloat (Config.CACHE_VIDEO_COUNTER, _videoCounter);
		PlayerPrefs.SetFloat (Config.CACHE_24COUNTER, _counter24);
		PlayerPrefs.SetFloat (Config.CACHE_GIFT_COUNTER, _giftCouter);
	}
}
