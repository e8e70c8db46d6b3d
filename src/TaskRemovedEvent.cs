/// <summary>
/// An IEvent carrying the TaskBase it concerns in Task, like TaskAddedEvent.
/// </summary>
public class TaskRemovedEvent : IEvent
{
	public TaskBase Task;
}
