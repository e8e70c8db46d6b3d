/*
 * Shows the broken glass image on a HeadColissionEvent and hides it on
 * ContinueRaceAfterCrashAdsResultEvent.
 */
using System;
using UnityEngine;

public class BrokenGlassUi : ImageBase, IEventHandler
{
	public  void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is ContinueRaceAfterCrashAdsResultEvent) {
			Image.enabled = false;
		}

		if (gameEvent is HeadColissionEvent) {
			Image.enabled = true;
		}
	}
}
