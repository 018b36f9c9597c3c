/// <summary>
/// Boss firing patterns; Scenes alternates them across bosses, starting with Aiming.
/// </summary>
public enum Shot {
	Circular,
	Aiming
}
