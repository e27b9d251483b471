using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a soldier list whose soldiers are spawned at random (Normal: basicAmount at once; Instant:
/// between min and max alive, refilled on each death).
/// </summary>
public class RandomPointGroup : MonoBehaviour {
	public RandomGroupType type;
	public bool created;
	public Quaternion quater;
	public Vector3 rotation;
	public float maxShowDelay;
	public int basicAmount;
	public float basicShowDelay;
	public int minNumAtSameTime;
	public int maxNumAtSameTime;
	public List<RandomSoldierActionData> soldierToCreate = new List<RandomSoldierActionData>();
}
