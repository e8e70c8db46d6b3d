/*
 * Race task that is marked finished once the race manager's backward distance for the current race
 * reaches the target value.
 */
using System;

[Serializable]
public class BackwardDistanceRace : TaskBase
{
	public  BackwardDistanceRace(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward){}

	public override void UpdateRace(ServicesProviderRace servicesProviderRace)
	{
		float currentValue = servicesProviderRace.RaceManager.BackwardDistanceRace;

		// Measured within the current race, so no starting snapshot is stored.
		if (currentValue >= TargetValue) {
			IsFinished = true;
		}
	}
}
