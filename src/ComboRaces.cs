/*
 * Task that tracks the saved total of combo rewards across races, snapshots it at creation, and
 * finishes once the total has grown by the target.
 */
using System;
using UnityEngine;

[Serializable]
public class ComboRaces : TaskBase
{
	public ComboRaces() { }

	public ComboRaces(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward)
	{
		// Rewards earned before the task was created are excluded by subtracting this baseline.
		comboRewardRacesInit = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.ComboRewardRaces;
	}

	public int comboRewardRacesInit { get; set; }

	public override void UpdateRace(ServicesProviderRace servicesProviderRace)
	{
		var currentValue = servicesProviderRace.CommonDataLoader.PlayerData.TasksData.ComboRewardRaces;
		// With baseline 40 and target 10, the task finishes once the total reaches 50.
		if (currentValue - comboRewardRacesInit >= TargetValue) {
			IsFinished = true;
		}
	}
}
