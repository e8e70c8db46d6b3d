/*
 * UnityAds raises this with the ShowResult after a ContinueRaceAfterCrash ad, whatever the result.
 */
using UnityEngine.Advertisements;

public class ContinueRaceAfterCrashAdsResultEvent : IEvent
{
	public ShowResult Result;
}
