/*
 * Task that finishes on the first color purchase; its target value plays no part in the check.
 */
using System;

[Serializable]
public class BuyAnyColor : TaskBase
{
	public BuyAnyColor() { }

	public BuyAnyColor(ServicesProviderCommon servicesProviderCommon, float targetValue, int reward) : base(targetValue, reward) { }
	public override void EventHandler(IEvent iEvent, ServicesProviderCommon servicesProviderCommon)
	{
		// Any ColorBoughtEvent completes the task.
		if (iEvent is ColorBoughtEvent) {
			IsFinished = true;
		}
	}	
}
