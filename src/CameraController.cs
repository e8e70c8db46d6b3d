using UnityEngine;

/// <summary>
/// Holds the rotation its camera takes; in the race it keeps its offset to the player's car, so
/// what is near the camera is what is near the car.
/// </summary>
public class CameraController : MonoBehaviour, IEventHandler
{
	public Vector3 CameraRotation;

	private Transform car;
	private Vector3 offset;

	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is CarCreatedEvent && car == null)
		{
			car = (gameEvent as CarCreatedEvent).Car.transform;
			offset = transform.position - car.position;
		}
	}

	void Update()
	{
		if (car != null)
		{
			transform.position = car.position + offset;
		}
		transform.rotation = Quaternion.Euler(CameraRotation);
	}
}
