using UnityEngine;

/// <summary>
/// A random group's share of one soldier kind: its rate range, cap, born points and supply.
/// </summary>
public class RandomSoldierActionData : MonoBehaviour {
	public Vector2 rate;
	public int maxNum;
	public int curNum;
	public RandomPoint[] bornPoint = new RandomPoint[0];
	public RandomPointSoldierData soldierData;
	public SupplyType type;
}
