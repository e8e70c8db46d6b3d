/*
 * Runs one race's rules: the clock, distance to the finish, win and loss, revives after an ad, and
 * coin rewards. It stays in CutScene until StartAnimationFinishedEvent. From then on, each Update
 * advances the clock, checks time-out and finish, adds forward progress to the persistent counters
 * and lets every active task update. Race time, length and reward come from the "races" settings,
 * indexed by RaceIdex.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Advertisements;
using Newtonsoft.Json;
using Assets.Scripts;
using Assets.Scripts.Events;

public class RacesHandler : ServicesProviderRace, IEventHandler
{
	private bool IsTimeOut;
	private Transform carTransform;

	public float BackwardDistanceRace { get; private set; }

	public PlayerState PlayerState { get; private set; }

	public GameState GameState { get; private set; }

	public int RaceIdex
	{
		get
		{
			// The race run: once the last race is won the player's index stands past it, and the last race is run again.
			return Mathf.Clamp(CommonDataLoader.PlayerData.RaceIndex, 0, GetTotalLevels() - 1);
		}
		set
		{
			CommonDataLoader.PlayerData.RaceIndex = value;
		}
	}

	public System.TimeSpan GetTimeLeft()
	{
		float raceTimeSeconds = (float)SettingsHolder.Settings["races"]["RaceTime"][RaceIdex.ToString()];
		// Time left is base time plus revive bonuses minus time run: 60 + 10 − 65 gives 5 seconds.
		return System.TimeSpan.FromSeconds(raceTimeSeconds + addTime - sinceTime);
	}

	private void Awake()
    {
		GameState = GameState.CutScene;
	}

	float addTime = 0;
	float sinceTime = 0;

	private void Update()
	{
		if(GameState != GameState.Started)
        {
			return;
        }

		sinceTime += Time.deltaTime;
		// IsTimeOut lets the event fire once; it is cleared again only by a successful revive.
		if (GetTimeLeft().TotalSeconds <= 0 && IsTimeOut == false && PlayerState == PlayerState.None)
		{
			IsTimeOut = true;
			EventSystemCommon.AddEvent(new TimeIsOutEvent());
		}

		if (GetLeftDistance() <= 0 && PlayerState == PlayerState.None)
		{
			// Time is nearly frozen rather than stopped; RaceLoaderService resets it to 1 on the
			// next race load.
			Time.timeScale = 0.00001f;
			PlayerState = PlayerState.Win;

			// execute rewards
			ExecuteRewardCoins(RaceIdex);
			// With the double-coins bonus the same reward, combo points included, is paid twice.
			if (BonusesAds.IsHasBonus(AdsType.DoubleCoinsBeforeRace))
			{
				ExecuteRewardCoins(RaceIdex);
			}

			// The player's index moves on and is clamped to 1..GetTotalLevels(), so the last race repeats.
			RaceIdex++;
			UnityAds.LevelsPassedThisSession++;
			RaceIdex = Mathf.Clamp(CommonDataLoader.PlayerData.RaceIndex, 1, GetTotalLevels());
			EventSystemCommon.AddEvent(new PlayerWinEvent());
		}

		RefreshTotalDistance();

		CommonDataLoader.PlayerData.TasksData.Tasks.ForEach(x => x.UpdateRace(this));
	}

	private void RefreshTotalDistance()
	{
		var distance = GetRichDistance();
		// Only growth is counted, so each metre adds to the counters once even if the car drives
		// back.
		if (distance > lastDistance)
		{
			var increment = distance - lastDistance;
			CommonDataLoader.PlayerData.TasksData.DistanceRaces += increment;
			if (ComboService.IsBackward)
			{
				CommonDataLoader.PlayerData.TasksData.DistanceBackwardRaces += increment;
				BackwardDistanceRace += increment;
			}

			lastDistance = distance;
		}
	}

	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is StartAnimationFinishedEvent)
		{
			GameState = GameState.Started;
        }

		if (gameEvent is CarCreatedEvent)
		{
			carTransform = (gameEvent as CarCreatedEvent).Car.transform;
        }

		// Only a time-out freezes time here; a dead car just marks the loss.
		if (gameEvent is TimeIsOutEvent || gameEvent is CarIsDeadEvent)
		{
			if (gameEvent is TimeIsOutEvent)
			{
				Time.timeScale = 0.00001f;
			}

			PlayerState = PlayerState.Loose;
		}

	    if (gameEvent is DoubleCoinsAdsEvent)
		{
			// RaceIndex has already advanced on the win, so minus one pays the race just finished
			// once more.
			ExecuteRewardCoins(CommonDataLoader.PlayerData.RaceIndex - 1);
		}

		if (gameEvent is ContinueRaceAfterCrashAdsResultEvent)
		{
			var adsResult = (gameEvent as ContinueRaceAfterCrashAdsResultEvent).Result;
			// Only a fully watched ad revives: time restarts, the state returns to None and the
			// revive seconds join the clock.
			if (adsResult == ShowResult.Finished)
			{
				Time.timeScale = 1;
				PlayerState = PlayerState.None;
				IsTimeOut = false;

				float raceTimeAdditionalSeconds = (float)SettingsHolder.Settings["revive"]["addTime"]["values"];
				addTime += raceTimeAdditionalSeconds;
			}
		}
	}

	public float GetLeftDistance()
	{
		float raceLength = (float)SettingsHolder.Settings["races"]["WinDistance"][RaceIdex.ToString()];
		return raceLength - GetRichDistance();
	}

	public int GetTotalLevels()
	{
		// One less than the number of entries in the first table under "races".
		return SettingsHolder.Settings["races"].First().Value.Values.Count - 1;
	}

	private float lastDistance = 0;

	public float GetRichDistance()
	{
		if (carTransform == null)
        {
			return 0;
        }

		Vector3 positionCar = carTransform.position;
		Vector3 startPosition = StartRaceController.SpawnPosition;

		// Only z matters: with the start at (1.5, 0, 7), a car at z 107 gives 100.
		Vector3 positionCarSameLine = new Vector3(startPosition.x, startPosition.y, positionCar.z);

		return Vector3.Distance(startPosition, positionCarSameLine);
	}

	private void ExecuteRewardCoins(int raceIndex)
	{
		// The reward is read as float and truncated to int before the combo points are added.
		int raceReward = (int)(float)SettingsHolder.Settings["races"]["Reward"][raceIndex.ToString()];
		int comboReward = ComboService.ComboRewardRace;

		CommonDataLoader.PlayerData.IncrementCoins(raceReward + comboReward);
	}
}
