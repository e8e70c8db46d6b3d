/// <summary>
/// An IEvent with two ints, Current and Delta, filled in by whoever raises it.
/// </summary>
public class CoinsChangedEvent : IEvent
{
	public int Current;
	public int Delta;
}
