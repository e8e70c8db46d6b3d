/// <summary>
/// An event with no fields, recognised by its type alone.
/// </summary>
public class FinishedLoadLevelEvent : IEvent { }
