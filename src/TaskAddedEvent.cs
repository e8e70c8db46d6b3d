/// <summary>
/// An IEvent carrying the TaskBase it concerns in Task.
/// </summary>
public class TaskAddedEvent : IEvent
{
	public TaskBase Task;
}
