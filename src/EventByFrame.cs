/// <summary>
/// Pairs an IEvent with a frame number held in an int.
/// </summary>
public class EventByFrame
{
	public IEvent GameEvent;
	public int frame;
}
