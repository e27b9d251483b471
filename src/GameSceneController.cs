/*
 * Sets up a level scene. Awake creates the UI canvas and hands its GameUI to GameManager before
 * any Start runs. Start then initializes the game modules, plays music, fits the camera, starts
 * the game and logs the level and its index.
 */
using UnityEngine;
using Obberel;

public class GameSceneController : MonoBehaviour {

	public AudioClip bgMusic;
	public bool isGuideLevel = false;
	public string sceneName ;

	void Awake(){
		GameManager.instance.mainUI = Instantiate(Resources.Load<GameObject>("Prefab/Canvas")).GetComponentInChildren<GameUI>();
	}

	// Use this for initialization
	void Start () {
		GameManager.instance.isGuideLevel = isGuideLevel;
		GameManager.instance.init ();
		GameManager.instance.audioController.playBg (bgMusic);
		HurtInfoModule.instance.init ();
		HeadFactory.instance.init ();
		// Scales a 45-degree field of view by the height/width ratio relative to 0.75; a ratio of
		// 0.5625 gives 45 × 0.75 = 33.75.
		Camera.main.fieldOfView = 45 * ((common.UIModule.instance.actualHeight / common.UIModule.instance.actualWidth)/0.75f);
		GameManager.instance.startGame (true, string.IsNullOrEmpty (sceneName) ? null : common.DataManager.instance.doc [sceneName].ToString ());
        Obberel.AppLogger.onSubStart(SceneSetting.instance.getCurLevel() + "_" + SceneSetting.instance.getCurLevelIdx());
	}

	void OnDestroy(){
		FightFog.instance.clearChangeItem ();
	}
	
}
