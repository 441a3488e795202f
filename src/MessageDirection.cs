/// <summary>
/// Three enum values, numbered 0 to 2 in declared order.
/// </summary>
public enum MessageDirection {
	Self,
	Ancestors,
	Children
}
