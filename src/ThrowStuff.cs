using UnityEngine;

/// <summary>
/// Marks a thrown object (tag Config.TAG_THROWN) kept by ThrowStuffManager.
/// </summary>
public class ThrowStuff : MonoBehaviour {
}
