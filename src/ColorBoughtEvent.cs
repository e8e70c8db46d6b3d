/// <summary>
/// An IEvent carrying one string key in ColorKey.
/// </summary>
public class ColorBoughtEvent : IEvent
{
	public string ColorKey;
}
