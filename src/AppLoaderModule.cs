using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene through the "loading" scene, whose LoadingView reads sceneToLoad.
/// </summary>
public class AppLoaderModule {
	private static AppLoaderModule _instance;
	public static AppLoaderModule instance {
		get {
			if (_instance == null) {
				_instance = new AppLoaderModule ();
			}
			return _instance;
		}
	}

	public string sceneToLoad;

	public void loadScene (string name) {
		sceneToLoad = name;
		SceneManager.LoadScene ("loading");
	}

	/// <summary>
	/// Called when the loading view goes with its scene.
	/// </summary>
	public void onSceneLoaded () {
		sceneToLoad = null;
	}
}
