/// <summary>
/// Chooses OcclisionVisible's range: Big uses DistanceBig, and Small uses DistanceSmall.
/// </summary>
public enum ObjectType
{
	Big,
	Small
}
