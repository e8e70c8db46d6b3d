/// <summary>
/// A fieldless IEvent, told apart from the others by its type.
/// </summary>
public class RaceTasksRefreshedEvent : IEvent { }
