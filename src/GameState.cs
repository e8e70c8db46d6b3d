/// <summary>
/// Two states; CutScene comes first, so it is the default value of a GameState field.
/// </summary>
public enum GameState
{
	CutScene,
	Started
}
