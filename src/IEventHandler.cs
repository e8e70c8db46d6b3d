/// <summary>
/// Its one method takes any IEvent, and implementers such as TestEventText filter by type
/// themselves.
/// </summary>
public interface IEventHandler
{
	void EventHandler(IEvent gameEvent);
}
