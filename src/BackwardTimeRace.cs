/*
 * Race task that finishes once the combo service's backward driving time for the current race
 * reaches the target, which is given in seconds.
 */
using System;

[Serializable]
public class BackwardTimeRace : TaskBase
{
	public BackwardTimeRace() { }

	public BackwardTimeRace(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward) { }

	/// <summary>
	/// The target as a duration; a target of 30 becomes 00:00:30.
	/// </summary>
	public TimeSpan timeTarget => TimeSpan.FromSeconds(TargetValue);

	public override void UpdateRace(ServicesProviderRace servicesProviderRace)
	{
		TimeSpan currentValue = servicesProviderRace.ComboService.TimeBackwardRace;
		// TimeSpan comparison, so fractional seconds count toward the target.
		if (currentValue >= timeTarget) {
			IsFinished = true;
		}
	}

	public override string GetDescription(ServicesProviderCommon servicesProviderCommon)
	{
		return string.Format(GetLocalisedTemplate(servicesProviderCommon), timeTarget);
	}
}
