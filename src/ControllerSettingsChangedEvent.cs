/// <summary>
/// An IEvent carrying one ControllerType value, Steering or Swipe.
/// </summary>
public class ControllerSettingsChangedEvent : IEvent
{
	public ControllerType ControllerType;
}
