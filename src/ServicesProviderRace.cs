/*
 * Base for race-scene scripts: locates the race services object lazily and exposes its service
 * components as properties. Each property is resolved through this instance's own ServicesHolder
 * cache, so RacesHandler, ComboService and the rest must sit on that one object or the first
 * access throws.
 */
using UnityEngine;

public class ServicesProviderRace : ServicesProviderCommon
{
	private GameObject raceServicesObject;
	private ServicesHolder servicesHolder = new ServicesHolder();

	public RacesHandler RaceManager
	{
		get
		{
			return servicesHolder.GetService <RacesHandler>(RaceServicesObject);
		}
	}

	public ComboService ComboService
	{
		get
		{
			return servicesHolder.GetService<ComboService>(RaceServicesObject);
		}
	}

	protected GameObject RaceServicesObject
	{
		get
		{
			return GetRaceServicesObject();
		}
	}

	protected RoadManager RoadManager
	{
		get
		{
			return servicesHolder.GetService<RoadManager>(RaceServicesObject);
		}
	}

	protected TasksService TasksService
	{
		get
		{
			return servicesHolder.GetService<TasksService>(RaceServicesObject);
		}
	}

	protected RaceLoaderService StartRaceController
	{
		get
		{
			return servicesHolder.GetService<RaceLoaderService>(RaceServicesObject);
		}
	}

	protected TrafficCreator TrafficCreator
	{
		get
		{
			return servicesHolder.GetService<TrafficCreator>(RaceServicesObject);
		}
	}

	private GameObject GetRaceServicesObject()
	{
		// Unity's null check also covers a destroyed object, so the object of a reloaded scene is
		// looked up again.
		if (raceServicesObject == null)
		{
			raceServicesObject = Helper.FindRaceServicesObject();
		}

		return raceServicesObject;
	}
}
