/// <summary>
/// Difficulty; the values are the difficulty index.
/// </summary>
public enum Level {
	easy = 0,
	normal = 1,
	hard = 2
}
