using UnityEngine;

/// <summary>
/// A widget that follows a soldier's head (the boss hp bar).
/// </summary>
public interface IHead {
	void init (Soldier sol, Transform root);
	void refreshHP (float hp);
	void updatePos (Vector3 pos);
	void hide ();
}
