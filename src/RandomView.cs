using UnityEngine;

/// <summary>
/// Random-mode panel of the HUD; nothing drives it from code.
/// </summary>
public class RandomView : MonoBehaviour {
}
