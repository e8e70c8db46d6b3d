/// <summary>
/// TestEventText shows this event's ftw flag in its label text.
/// </summary>
public class TestEvent : IEvent
{
	public bool ftw;
}
