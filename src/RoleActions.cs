/// <summary>
/// One member, idle, which as value 0 is also the enum's default.
/// </summary>
public enum RoleActions {
	idle
}
