/// <summary>
/// Three values with None first, so a default DirectionType is None.
/// </summary>
public enum DirectionType
{
	None,
	Left,
	Right
}
