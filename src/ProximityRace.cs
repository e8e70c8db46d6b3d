/*
 * Race task that finishes once the combo service's proximity count for the current race reaches
 * the target value.
 */
using System;

[Serializable]
public class ProximityRace : TaskBase
{
	public ProximityRace() { }

	public ProximityRace(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward) { }
	public override void UpdateRace(ServicesProviderRace servicesProviderRace)
	{
		var currentValue = servicesProviderRace.ComboService.ProximityRace;
		// Read on each race update, so it finishes on the first update after the threshold is
		// crossed.
		if (currentValue >= TargetValue) {
			IsFinished = true;
		}
	}
}
