/// <summary>
/// An event with no data that handlers match by type.
/// </summary>
public class PlayerWinEvent : IEvent { }
