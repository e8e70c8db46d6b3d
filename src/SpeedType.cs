/// <summary>
/// Two speed units; MPH comes first, so it is the default value.
/// </summary>
public enum SpeedType
{
	MPH,
	KPH
}
