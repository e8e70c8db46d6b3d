/// <summary>
/// A marker interface with no members; handlers receive an IEvent and test its concrete type, as
/// TestEventText does.
/// </summary>
public interface IEvent { }
