/// <summary>
/// A data-free IEvent, distinguished only by its type.
/// </summary>
public class MoedOnBackwardEvent : IEvent { }
