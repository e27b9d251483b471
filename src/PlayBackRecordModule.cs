/*
 * Records IPlayBack items with the game time they were added and later replays them newest first.
 * playBack registers the module with TimerManager. Each onUpdate then counts _countBegin down from
 * the given time and replays and drops every item stamped after it. clear stops playback,
 * optionally completes every item, empties the record and unregisters.
 */
using UnityEngine;
using System.Collections.Generic;
using common;

public class PlayBackRecordModule : ITimerEvent {
	private static PlayBackRecordModule _instance;
	public Dictionary<IPlayBack,float> PlayBackList;
	private float _countBegin;
	public static PlayBackRecordModule instance{
		get{
			if (_instance == null) {
				_instance = new PlayBackRecordModule (); 
			}
			return _instance;
		}
	}
	/// <summary>
	/// Lazy singleton; constructing a second instance after the first exists throws.
	/// </summary>
	public PlayBackRecordModule(){
		if (_instance != null) {
			throw new System.Exception ("PlayBackRecordModule is a singleton");
		}
		PlayBackList = new Dictionary<IPlayBack,float> ();
	}

	private int _newestSaveIdx;
	public int newestSaveIdx{
		// A new save index discards all records; setting the same value keeps them.
		set{ if (_newestSaveIdx != value) {
				_newestSaveIdx = value;
				PlayBackList.Clear ();
			} }
	}

    /**
	 * for buff record repeat, should set off 
	 */
	public bool addPlayback(IPlayBack item , bool isReplace = true){
		// For an existing item this returns false. With isReplace its timestamp moves to the
		// current time; otherwise the first stamp stays.
		if (PlayBackList.ContainsKey (item)) {
            if (isReplace)
            {
                PlayBackList[item] = GameManager.instance.gameTimeSinceSetStart;
            }
			return false;
		} else {
			PlayBackList.Add (item, GameManager.instance.gameTimeSinceSetStart);
		}
		return true;
	}

	private bool _playBackStop = true;
	public void playBack(float deadTime){
		_countBegin = deadTime;
		_playBackStop = false;
		TimerManager.instance.addEventListeners (this);
	}

	public void clear(bool isCompleteAll = false){
		_playBackStop = true;
        if (isCompleteAll)
        {
            var e = PlayBackList.GetEnumerator();
            while (e.MoveNext())
            {
                e.Current.Key.playBack(isCompleteAll);
            }
        }
		PlayBackList.Clear ();
		TimerManager.instance.removeEventListeners (this);
	}
	
	public void onUpdate ()
	{
		_countBegin -= Time.deltaTime;
		List<IPlayBack> removeList = new List<IPlayBack> ();
		var e = PlayBackList.GetEnumerator ();
		while (e.MoveNext ()) {
			if (_playBackStop) {
				break;
			}
			// With deadTime 10 and a 0.5 s frame, _countBegin becomes 9.5, so an item stamped at
			// 9.8 replays now and one at 9.2 waits.
			if (e.Current.Value > _countBegin) {
				e.Current.Key.playBack (false);
				removeList.Add (e.Current.Key);
			}

		}
		// Removal is deferred because a Dictionary cannot be changed while it is being enumerated.
		for (int i = 0; i < removeList.Count; i++) {
			PlayBackList.Remove (removeList [i] );
		}
	}
}
