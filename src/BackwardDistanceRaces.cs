/*
 * Task counting backward distance across many races: it stores the player's running total when
 * created and finishes once that total has grown by the target amount.
 */
using System;
using UnityEngine;

[Serializable]
public class BackwardDistanceRaces : TaskBase
{
	public BackwardDistanceRaces() { }

	public BackwardDistanceRaces(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward)
	{
		// Snapshot of the lifetime total, taken at creation, so progress made before the task
		// existed is not counted.
		distanceBackwardRacesInit = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.DistanceBackwardRaces;
	}

	public double distanceBackwardRacesInit { get; set; }


	public override void UpdateRace(ServicesProviderRace servicesProviderRace)
	{
		var currentValue = servicesProviderRace.CommonDataLoader.PlayerData.TasksData.DistanceBackwardRaces;
		if (currentValue - distanceBackwardRacesInit >= TargetValue) {
			IsFinished = true;
		}
	}

	public override string GetDescription(ServicesProviderCommon servicesProviderCommon)
	{
		var currentValue = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.DistanceBackwardRaces;
		// Shows the remaining distance, clamped to 0..target: with target 500, snapshot 1200 and
		// total 1500, it shows 500 - 300 = 200; once the total reaches 1700 it shows 0.
		return string.Format(GetLocalisedTemplate(servicesProviderCommon), Mathf.Clamp((float)(TargetValue - (currentValue - distanceBackwardRacesInit)), 0f, TargetValue));
	}
}
