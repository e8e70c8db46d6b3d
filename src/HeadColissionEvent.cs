/// <summary>
/// An event with no payload, so only its type carries meaning.
/// </summary>
public class HeadColissionEvent : IEvent { }
