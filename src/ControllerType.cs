/// <summary>
/// Two input modes; SLIDE shares Swipe's value, so it is an alias and not a third mode.
/// </summary>
public enum ControllerType
{
	Steering,
	Swipe,
	SLIDE = Swipe
}
