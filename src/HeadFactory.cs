using UnityEngine;

/// <summary>
/// On the Canvas: holds the widgets shown over soldiers' heads (the boss bar).
/// </summary>
public class HeadFactory : MonoBehaviour {
	public static HeadFactory instance;
	public BossBar bossBar;

	void Awake() {
		instance = this;
	}

	public void init() {
		bossBar.hide();
	}
}
