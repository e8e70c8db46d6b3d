using System.ComponentModel;

/// <summary>
/// Each Description is the scene name that LoadLevelUi loads.
/// </summary>
public enum LevelType
{
	[Description("Garage")]
	Garage,
	[Description("Main")]
	Race
}
