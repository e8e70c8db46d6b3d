/// <summary>
/// A data-free IEvent that signals by its type only.
/// </summary>
public class CarIsDeadEvent : IEvent { }
