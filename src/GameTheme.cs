/// <summary>
/// Map themes; Zombie is the first theme of a run.
/// </summary>
public enum GameTheme {
	Zombie,
	Infinite,
	Farm,
	Sea
}
