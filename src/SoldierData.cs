using UnityEngine;

/// <summary>
/// What a soldier is: a hostage never attacks and gives nothing when shot.
/// </summary>
public class SoldierData : MonoBehaviour {
	public bool isHostage;
}
