using UnityEngine;

/// <summary>
/// Shows its renderer only while the main camera is within the distance for its object type.
/// </summary>
public class OcclisionVisible : MonoBehaviour
{
	public ObjectType ObjectType;
	public float DistanceSmall = 150;
	public float DistanceBig = 400;

	public void UpdateMe()
	{
		float distance = Vector3.Distance(Camera.main.transform.position, transform.position);
		float maxDistance = ObjectType == ObjectType.Big ? DistanceBig : DistanceSmall;
		GetComponent<Renderer>().enabled = distance <= maxDistance;
	}
}
