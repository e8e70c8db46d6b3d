/// <summary>
/// An IEvent carrying one LevelType, either Garage or Race.
/// </summary>
public class LevelLoadedEvent : IEvent
{
	public LevelType Level;
}
