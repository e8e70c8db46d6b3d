/// <summary>
/// An IEvent carrying a CarRotator reference in Controller.
/// </summary>
public class ControllerChanged : IEvent
{
	public CarRotator Controller;
}
