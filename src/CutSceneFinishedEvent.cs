/// <summary>
/// CutScene raises this once, when its Seconds have elapsed, and then disables itself.
/// </summary>
public class CutSceneFinishedEvent : IEvent { }
