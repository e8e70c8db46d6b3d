using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows Unity Ads by placement and turns each result into its reward or event.
/// </summary>
public class UnityAds : ServicesProviderCommon
{
	public string GameId;
	public bool TestMode = true;
	[Tooltip("Races won this session between two level videos")]
	public int LevelsBetweenVideos = 3;

	public int LevelsPassedThisSession { get; set; }

	private int levelsAtLastVideo;

	void Awake()
	{
		Advertisement.Initialize(GameId, TestMode);
	}

	public bool NeedShowAdsBeforeRace()
	{
		return LevelsPassedThisSession - levelsAtLastVideo >= LevelsBetweenVideos;
	}

	/// <summary>
	/// The placement id is the AdsType description. Returns false and raises AdsIsNoReadyEvent
	/// when the placement is not ready.
	/// </summary>
	public bool ShowAd(AdsType adsType)
	{
		string placementId = adsType.ToDescription();
		if (!Advertisement.IsReady(placementId))
		{
			EventSystemCommon.AddEvent(new AdsIsNoReadyEvent());
			return false;
		}

		if (adsType == AdsType.levelVideo)
		{
			levelsAtLastVideo = LevelsPassedThisSession;
		}

		Advertisement.Show(placementId, new ShowOptions { resultCallback = result => HandleResult(adsType, result) });
		return true;
	}

	/// <summary>
	/// The continue result and the end of a level video are handled whatever the result; the
	/// rewards are given only for a finished ad.
	/// </summary>
	private void HandleResult(AdsType adsType, ShowResult result)
	{
		if (adsType == AdsType.ContinueRaceAfterCrash)
		{
			EventSystemCommon.AddEvent(new ContinueRaceAfterCrashAdsResultEvent { Result = result });
			return;
		}

		if (adsType == AdsType.levelVideo)
		{
			// RaceLoaderService paused the game for the video.
			Time.timeScale = 1;
			return;
		}

		if (result != ShowResult.Finished)
		{
			return;
		}

		switch (adsType)
		{
			case AdsType.DoubleCoinsBeforeRace:
			case AdsType.DoubleDurabilityBeforeRace:
			case AdsType.DoubleSpeedBeforeRace:
				BonusesAds.AddBounus(adsType);
				break;
			case AdsType.Coins:
				CommonDataLoader.PlayerData.IncrementCoins((int)(float)SettingsHolder.Settings[SettingsHolder.Common]["coins"]["values"]);
				break;
			case AdsType.DoubleCoinsAfterRace:
				EventSystemCommon.AddEvent(new DoubleCoinsAdsEvent());
				break;
		}
	}
}
