/// <summary>
/// None is the racing state; Play is another name for the same value.
/// </summary>
public enum PlayerState
{
	None = 0,
	Play = None,
	Win,
	Loose
}
