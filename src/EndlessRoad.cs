/*
 * Road segment that clones itself ahead of the car and destroys itself once the car has passed its
 * spawn point by the spawn distance. The first CarCreatedEvent supplies the car, and each clone
 * receives the reference directly.
 */
using UnityEngine;
 
public class EndlessRoad : MonoBehaviour, IEventHandler {
	public Transform BornPoint;
	[Tooltip("spawn distance")]
	public float distance = 100;
	private float size = 50;
	private bool created;
	private GameObject tmp;
	int counter = 0;

	private Transform car;

	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is CarCreatedEvent && car == null) {
			car = (gameEvent as CarCreatedEvent).Car.transform;
		}
	}

	public void Update()
	{
		if (car != null) {
			// When the car is more than `distance` ahead of this segment on z, one clone is placed
			// 50 units past BornPoint; `created` stops this segment from spawning twice.
			if ((this.car.transform.position - transform.position).z > distance && !created) {
				tmp = GameObject.Instantiate(gameObject);
				tmp.transform.position = BornPoint.position + Vector3.forward * size;
				tmp.GetComponent<EndlessRoad>().car = this.car;
				tmp.name = "Road" + counter;
				created = true;
				counter++;
				// The clone carries the incremented counter, so successive segments are named
				// Road0, Road1, and so on.
				tmp.GetComponent<EndlessRoad>().counter = counter;
			}
			// With distance 100, a car at z = 250 removes a segment whose BornPoint is at z = 140.
			if ((car.transform.position - BornPoint.position).z > distance) {
				Destroy(gameObject);
			}
		}
	}
}
