using UnityEngine;

/// <summary>
/// A part of a RandomBoss: its collider (tagged Config.TAG_PART), its full hp and what it has left.
/// </summary>
[System.Serializable]
public class HitPart {
	public Transform part;
	public int maxHp;
	public int hp;
}
