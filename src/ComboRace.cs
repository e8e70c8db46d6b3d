/*
 * Race task that finishes once the combo reward earned in the current race reaches the target
 * value.
 */
using System;

[Serializable]
public class ComboRace : TaskBase
{
	public ComboRace() { }

	public ComboRace(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward) { }
	public override void UpdateRace(ServicesProviderRace servicesProviderRace)
	{
		// Per-race figure from the combo service, so no baseline is stored.
		var currentValue = servicesProviderRace.ComboService.ComboRewardRace;
		if (currentValue >= TargetValue) {
			IsFinished = true;
		}
	}
}
