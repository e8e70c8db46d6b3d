/// <summary>
/// Carries nothing, so a handler matches it with an `is` test alone.
/// </summary>
public class BunusChangedEvent : IEvent { }
