/// <summary>
/// An event without a payload, identified only by its type.
/// </summary>
public class StartAnimationFinishedEvent : IEvent { }
