/// <summary>
/// An IEvent carrying a single int in Combo.
/// </summary>
public class NearCarMovedEvent : IEvent
{
	public int Combo;
}
