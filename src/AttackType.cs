/// <summary>
/// Attack kinds; normal is the single member declared.
/// </summary>
public enum AttackType {
	normal
}
