/*
 * Task finished once the player's lifetime near-pass count has risen by TargetValue since the task
 * was created; it checks this on each NearCarMovedEvent.
 */
using System;

using Assets.Scripts;
using Assets.Scripts.Events;

[Serializable]
public class ProximityRaces : TaskBase
{
	public ProximityRaces()
	{
	}

	public ProximityRaces(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward)
		: base(targetValue, reward)
	{
		// Baseline taken from the persistent counter: at 40 on creation with target 5, the task
		// finishes when the counter reaches 45.
		proximityCarsRacesInit = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.ProximityCarsRaces;
	}

	public int proximityCarsRacesInit { get; set; }

	public override void EventHandler(IEvent iEvent, ServicesProviderCommon servicesProviderCommon)
	{
		if (iEvent is NearCarMovedEvent)
		{
			var currentValue = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.ProximityCarsRaces;
			var newPasses = currentValue - proximityCarsRacesInit;
			if (newPasses >= TargetValue)
			{
				IsFinished = true;
			}
		}
	}
}
