using UnityEngine;

/// <summary>
/// One kind of random soldier: its prefab (or the look a data-type body takes), hp, speed, idle
/// time and attack gap, each with the basic value ActionSequence.init restores.
/// </summary>
public class RandomPointSoldierData : MonoBehaviour {
	public int hp;
	public int BasicHP;
	public Vector2 attackGap;
	public Vector2 basicAttackGap;
	public float speed;
	public float basicSpeed;
	public Vector2 idleTime;
	public Vector2 basicIdleTime;
	public bool isDataType;
	public Transform solderPrefab;
}
