/// <summary>
/// An IEvent whose only payload is the string Name.
/// </summary>
public class BoughtСarEvent : IEvent
{
	public string Name;
}
