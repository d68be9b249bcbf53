/// <summary>
/// What a picked word turned out to be: a target word (new or already open), a hidden word from the
/// dictionary (new or already found), or neither.
/// </summary>
public enum WordStatus
{
	RIGHT_NEW,
	RIGHT_OLD,
	WRONG,
	HIDDEN_NEW,
	HIDDEN_OLD
}
