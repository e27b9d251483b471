/// <summary>
/// Normal groups spawn their whole share; Instant groups keep a few alive and refill on each death.
/// </summary>
public enum RandomGroupType {
	Normal,
	Instant
}
