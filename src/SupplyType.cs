/// <summary>
/// Kinds of supply, with GAS as the only value.
/// </summary>
public enum SupplyType {
	GAS
}
