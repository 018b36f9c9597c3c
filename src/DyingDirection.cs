/// <summary>
/// A direction value whose default, zero member is none.
/// </summary>
public enum DyingDirection {
	none,
	up,
	down
}
