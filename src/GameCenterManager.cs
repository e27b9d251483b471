/*
 * Signs the local player in to the platform's social service and shows its leaderboard and
 * achievement screens only once signed in. Awake sets the singleton and disables the component,
 * and Unity runs Start only once a component is enabled, so sign-in waits until other code enables
 * it. reportScore sends a score to a board and calls back on success only. The Handle methods
 * receive the results of the Social API calls and write them to the log.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class GameCenterManager : MonoBehaviour {

	public bool GameCenterState ;
	static private GameCenterManager _instance;
	static public GameCenterManager instance{ get { return _instance; } }
	public string userInfo;
	private System.Action _onReportScoreSuccess;
	void Awake(){
		if (_instance != null) {
			throw new UnityException ("GameCenterManager is a singleton");
		}
		_instance = this;
		enabled = false;
	}
	// Use this for initialization
	void Start () {
		Social.localUser.Authenticate (HandleAuthenticated);
	}
	/// <summary>
	/// Stores the sign-in result in GameCenterState and, on success, logs the user's name, id and
	/// underage flag.
	/// </summary>
	private void HandleAuthenticated(bool success) {
		GameCenterState = success;
		Debug.Log("*** HandleAuthenticated: success = " + success);
		if (success) {
			userInfo = "Username: " + Social.localUser.userName +
				"\nUser ID: " + Social.localUser.id +
				"\nIsUnderage: " + Social.localUser.underage;
			Debug.Log (userInfo);
		}
	}

	public void showRankUI(){
		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();
		}
	}

	public void showAchievementUI(){
		if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI ();
		}
	}
	/// <summary>
	/// Only one callback is kept, so a second report before the first completes replaces the first
	/// callback.
	/// </summary>
	public void reportScore(int score , string board , System.Action onReportSuccess){
		_onReportScoreSuccess = onReportSuccess;
		Social.ReportScore (score , board , HandleScoreReported);
	}
	public void HandleScoreReported(bool success) {
		if (success && _onReportScoreSuccess != null) {
			_onReportScoreSuccess ();
		}
	}

	private void HandleProgressReported(bool success) {
		Debug.Log("*** HandleProgressReported: success = " + success);
	}

	private void HandleFriendsLoaded(bool success) {
		Debug.Log("*** HandleFriendsLoaded: success = " + success);
		foreach (IUserProfile friend in Social.localUser.friends) {
			Debug.Log("* friend = " + friend.ToString());
		}
	}

	private void HandleAchievementsLoaded(IAchievement[] achievements) {
		Debug.Log("* HandleAchievementsLoaded");
		foreach (IAchievement achievement in achievements) {
			Debug.Log("* achievement = " + achievement.ToString());
		}
	}

	private void HandleAchievementDescriptionsLoaded(IAchievementDescription[] achievementDescriptions) {
		Debug.Log("*** HandleAchievementDescriptionsLoaded");
		foreach (IAchievementDescription achievementDescription in achievementDescriptions) {
			Debug.Log("* achievementDescription = " + achievementDescription.ToString());
		}
	}
}
