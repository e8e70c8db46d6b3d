/*
 * Task that tracks the player's saved total race distance, snapshots it at creation, and finishes
 * once the total has grown by the target.
 */
using System;

[Serializable]
public class DistanceRaces : TaskBase
{
	public DistanceRaces() { }

	public DistanceRaces(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward)
	{
		// Excludes distance driven before the task existed.
		distanceRacesInit = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.DistanceRaces;
	}

	public double distanceRacesInit { get; set; }

	public override void UpdateRace(ServicesProviderRace servicesProviderRace)
	{
		var currentValue = servicesProviderRace.CommonDataLoader.PlayerData.TasksData.DistanceRaces;
		// With baseline 1000 and target 250, the task finishes once the total reaches 1250.
		if (currentValue - distanceRacesInit >= TargetValue) {
			IsFinished = true;
		}
	}
}
