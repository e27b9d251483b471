using UnityEngine;

/// <summary>
/// A point of a random group's paths: where soldiers are born or walk to, and what they do there.
/// </summary>
public class RandomPoint : MonoBehaviour {
	public SoldierActionSequence.ShowType showtype;
	public Vector3 position;
	public string layer;
	public int orderInLayer;
	public bool isPause;
	public RandomPoint[] nextPoints = new RandomPoint[0];
	public Vector2 xRange;
	public bool mustAttack;
	public bool isAttackable;

	/// <summary>
	/// The position is taken from where the point stands in its list.
	/// </summary>
	public void init() {
		position = transform.localPosition;
	}
}
