/// <summary>
/// An event with no fields, so handlers can tell it apart only by its type.
/// </summary>
public class BonusesPanelOpenedEvent : IEvent { }
