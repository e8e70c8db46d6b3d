/// <summary>
/// An event with no fields, so handlers recognise it by type.
/// </summary>
public class TimeIsOutEvent : IEvent { }
