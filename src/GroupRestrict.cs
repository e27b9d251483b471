/*
 * Holds inspector-set values for a group: timeLimit, mstNum and a linked Guide.
 */
using UnityEngine;

public class GroupRestrict : MonoBehaviour {

	public float timeLimit;
	public int mstNum;
	public Guide guide;


}
