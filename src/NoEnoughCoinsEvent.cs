/// <summary>
/// Carries no fields, so raising it is the whole message.
/// </summary>
public class NoEnoughCoinsEvent : IEvent { }
