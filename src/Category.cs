/// <summary>
/// Character category; CharacterData's array leaves every entry at Normal.
/// </summary>
public enum Category {
	Normal
}
