/*
 * An IEvent that hands its handlers a GameObject reference in Car.
 */
using UnityEngine;

public class CarCreatedEvent : IEvent
{
	public GameObject Car;
}
