/*
 * Plays the background music and pooled one-shot effects, and keeps the player's music and effect
 * mute switches in PlayerPrefs. Two AudioSources take turns as the current background track so
 * that one can fade out while the other starts. Effect sources are spawned from the game's
 * SpawnPool and go back to it when they finish or are stopped. _curTween holds the one volume
 * tween in use, so each background call kills it before starting its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using DG.Tweening;


public class AudioController : MonoBehaviour {
	public AudioSource bgMusic, backUpBgMusic;
	public Transform audioPrefab;
	private SpawnPool pool;

	private int _musicSilence = 0;

	private int _effectSilence = 0;
	private float _globalVol;
	public float globalVol{ get { return _globalVol; } }
	private float _effectVol;
	private Tweener _curTween;

	public int musicSilence{ get { return _musicSilence; } }
	public int effectSilence{ get { return _effectSilence; } }






	/// <summary>
	/// Only the first instance registers with GameManager; a later copy returns before reading the
	/// saved settings. The saved values are silence flags, so 0, which is also the default for a
	/// missing key, means sound on.
	/// </summary>
	void Awake(){
		if (GameManager.instance.audioController != null) {
			return;
		}
		GameManager.instance.audioController = this;


		_musicSilence = PlayerPrefs.GetInt ("musicOn");
		_globalVol = _musicSilence == 0 ? 1 : 0;
		Vungle.setSoundEnabled (_musicSilence == 0 ? true : false);
		_effectSilence = PlayerPrefs.GetInt ("effectOn");
		_effectVol = _effectSilence == 0 ? 1 : 0;
	}

	/// <summary>
	/// 播放背景音乐
	/// </summary>
	/// <param name="clip">背景音乐</param>
	/// <param name="time">播放起点</param>
	public void playBg(AudioClip clip = null ,float time = 0,bool isTween=true){
		if (_curTween != null) {
			_curTween.Kill ();
			_curTween = null;
		}
		// Swapping the fields makes the backup source the new bgMusic while the old one fades out;
		// without isTween, or when nothing is playing, the same source is reused and restarted at
		// once.
		if (bgMusic.isPlaying && isTween) {
			AudioSource curMusic = bgMusic;
			 // The playing music fades out over half a second while the new one starts.
			 _curTween = DOTween.To (() => curMusic.volume, (float x) => curMusic.volume = x, 0, 0.5f)
				.OnComplete(() => {curMusic.Stop();});
			bgMusic = backUpBgMusic;
			backUpBgMusic = curMusic;
		}

		bgMusic.volume = _globalVol;

		if (clip != null) {
			bgMusic.clip = clip;
		}
		// A start point past the clip's end wraps around, e.g. time 130 on a 60 s clip becomes 10.
		if (clip != null && time > clip.length) {
			time = time % clip.length;
		
		}
		bgMusic.time = time;
		bgMusic.Play ();
	}

	public void changeBgSpeed(float speed){
		bgMusic.pitch = speed;
	}

	/// <summary>
	/// Each play path calls this first, since pool is only looked up here and the audio prefab pool
	/// is created lazily with 8 preloaded instances.
	/// </summary>
	void initPool(){
		if (pool == null) {
			pool = GameManager.instance.gamePool;
		}

		if (pool.GetPrefabPool (audioPrefab) == null) {
			var temPool = new PrefabPool (audioPrefab);
			temPool.preloadAmount = 8;
			pool.CreatePrefabPool (temPool);
		}
	}
	/// <summary>
	/// 播放音效
	/// </summary>
	/// <param name="audio">音效</param>
	public void play(AudioClip audio){
		initPool ();
	

		var tem = pool.Spawn (audioPrefab);
		var source =tem.GetComponent <AudioSource> ();
		source.volume = _effectVol;
		source.clip = audio;
		source.loop = false;
		source.Play ();

		// The coroutine returns the spawned source to the pool once it stops, so callers of play
		// do not own the source.
		StartCoroutine (ListForAudioStop (source));

	}
	public void play(string audioName){
		play (Resources.Load <AudioClip> ("audio/"+audioName));
	}

	/// <summary>
	/// Unlike play, nothing despawns this source automatically; the caller keeps it and must hand
	/// it to stop to return it to the pool.
	/// </summary>
	public AudioSource customPlay(AudioClip clip){
		initPool ();
		var tem = pool.Spawn (audioPrefab);
		var source =tem.GetComponent <AudioSource> ();
		source.volume = _effectVol;
		source.clip = clip;
		source.Play ();
		return source;
	}
	public void stop(AudioSource a){
		a.Stop ();
		pool.Despawn (a.transform);
	}

	/// <summary>
	/// 停止背景音乐
	/// </summary>
	/// <param name="time"> -1 时为直接关闭</param>
	public void stopBg(float time = -1){

		if (_curTween != null) {
			_curTween.Kill ();
		}
		if (time <= 0f) {
			bgMusic.Stop ();
		} else {
			_curTween = DOTween.To (()=>bgMusic.volume,  (float x)=>bgMusic.volume = x, 0, time)
				.OnComplete(()=>{bgMusic.Stop();_curTween = null;});
		}
	}
	public void recoverBg(float time = -1){
		if (_curTween != null) {
			_curTween.Kill ();
		}
		bgMusic.Play ();
		_curTween = DOTween.To (()=>bgMusic.volume,  (float x)=>bgMusic.volume = x, _globalVol, time)
			.OnComplete(()=>{_curTween = null;});
	}
	public void setBgVolume(float vol , float time = 0){
		// While music is muted the volume stays at 0 and the call does nothing.
		if (_globalVol == 0) {
			return;
		}
		if (_curTween != null) {
			_curTween.Kill ();
		}
		if (time <= 0f) {
			bgMusic.volume = vol;
		} else {
			_curTween = DOTween.To (() => bgMusic.volume, (float x) => bgMusic.volume = x, vol, time);
		}
	}



	/// <summary>
	/// Toggles the silence flag, saves it and restarts the current track at the new volume, 1 or 0;
	/// the ad SDK's sound follows the same switch.
	/// </summary>
	public void onClickMusicBtn(){
		_musicSilence = _musicSilence == 0 ? 1 : 0;
		_globalVol = _musicSilence == 0 ? 1 : 0;
		Vungle.setSoundEnabled (_musicSilence == 0 ? true : false);
		PlayerPrefs.SetInt ("musicOn", _musicSilence);
		bgMusic.volume = _globalVol;
		bgMusic.Play ();
	}
	/// <summary>
	/// Only effects spawned after this call use the new volume; sources already playing keep
	/// theirs.
	/// </summary>
	public void onClickEffectBtn(){
		_effectSilence = _effectSilence == 0 ? 1 : 0;
		_effectVol = _effectSilence == 0 ? 1 : 0;
		PlayerPrefs.SetInt ("effectOn", _effectSilence);
	}

	/// <summary>
	/// Waits one frame, then polls every frame until the source stops playing or is destroyed, and
	/// only despawns it if it still exists.
	/// </summary>
	IEnumerator ListForAudioStop(AudioSource src){
		yield return null;
		while(src != null && src.isPlaying){ 
			yield return null;
		}
		if (src != null) {
			pool.Despawn (src.transform);
		}
	}

	public void destroy(){
		StopAllCoroutines ();
	}
}
