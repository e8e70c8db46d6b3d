/*
 * Race task that finishes when a single near-car event reports a combo at or above the target
 * value.
 */
using System;
 
[Serializable]
public class ProximityComboRace : TaskBase
{
	public ProximityComboRace() { }

	public ProximityComboRace(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward) { }
	public override void EventHandler(IEvent iEvent, ServicesProviderCommon servicesProviderCommon)
	{
		if (iEvent is NearCarMovedEvent) {
			var combo = (iEvent as NearCarMovedEvent).Combo;
			// Only the value carried by each event is checked, so smaller combos never add up
			// toward the target.
			if (combo >= TargetValue) {
				IsFinished = true;
			}
		}
	}
}
