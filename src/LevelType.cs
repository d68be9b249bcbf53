/// <summary>
/// Two values a level's type can take, NORMAL and CROSS.
/// </summary>
public enum LevelType
{
	NORMAL,
	CROSS
}
