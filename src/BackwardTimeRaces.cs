/*
 * Task counting backward driving time across races: it snapshots the player's total time at
 * creation and finishes once that total has grown by the target number of seconds.
 */
using System;

[Serializable]
public class BackwardTimeRaces : TaskBase
{
	public BackwardTimeRaces() { }

	public BackwardTimeRaces(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward)
	{
		// Baseline that keeps time driven before the task existed out of its progress.
		timebackwardRacesInit = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.TimeBackwardRaces;
	}

	public TimeSpan timeTarget { get { return TimeSpan.FromSeconds(TargetValue); } }
	public TimeSpan timebackwardRacesInit { get; set; }


	/// <summary>
	/// Checked from the common update hook rather than the race hook, because it reads only saved
	/// player data.
	/// </summary>
	public override void UpdateCommon(ServicesProviderCommon servicesProviderCommon)
	{
		var currentValue = servicesProviderCommon.CommonDataLoader.PlayerData.TasksData.TimeBackwardRaces;
		// With snapshot 00:02:00 and target 60, the task finishes once the total reaches 00:03:00.
		if (currentValue - timebackwardRacesInit >= timeTarget) {
			IsFinished = true;
		}
	}

	public override string GetDescription(ServicesProviderCommon servicesProviderCommon)
	{
		return string.Format(GetLocalisedTemplate(servicesProviderCommon), timeTarget);
	}
}
