/*
 * Sets up a scene that is never a guide level. Awake builds the UI canvas, and Start initializes
 * modules, plays music and fits the camera field of view to the screen ratio. It then starts the
 * game, passing GameManager.isClearData as the first argument where the level controller passes
 * true.
 */
using UnityEngine;
using Obberel;

public class RandomSceneController : MonoBehaviour {
	
	
	public AudioClip bgMusic;
	public string sceneName;
	
	void Awake(){
		GameManager.instance.mainUI = Instantiate(Resources.Load<GameObject>("Prefab/Canvas")).GetComponentInChildren<GameUI>();
	}
	
	// Use this for initialization
	void Start () {
        GameManager.instance.isGuideLevel = false;
		GameManager.instance.init ();
		GameManager.instance.audioController.playBg (bgMusic);
		HurtInfoModule.instance.init ();
		HeadFactory.instance.init ();
		Camera.main.fieldOfView = 45 * ((common.UIModule.instance.actualHeight / common.UIModule.instance.actualWidth)/0.75f);
		GameManager.instance.startGame ( GameManager.instance.isClearData, string.IsNullOrEmpty (sceneName) ? null : common.DataManager.instance.doc [sceneName].ToString ());
	}
	
	void OnDestroy(){
		FightFog.instance.clearChangeItem ();
	}
	
}
