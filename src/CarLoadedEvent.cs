/*
 * An IEvent pairing a string Name with a GameObject in Prefab.
 */
using UnityEngine;

public class CarLoadedEvent : IEvent
{
	public string Name;
	public GameObject Prefab;
}
