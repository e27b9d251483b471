/// <summary>
/// Why the player died: attack, gas, or the group time limit.
/// </summary>
public enum DeadReason {
	Attack,
	Gas,
	Timeout
}
