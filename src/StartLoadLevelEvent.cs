/// <summary>
/// A data-free IEvent matched by a type test.
/// </summary>
public class StartLoadLevelEvent : IEvent { }
