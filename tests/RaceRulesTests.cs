/*
 * Drives whole races through the game host and checks their rules. It covers how traffic fills
 * each lane, which passes earn combo points, what side contact and head-on hits cost, and how the
 * clock, wins, rewards and the revive and double-coins ads settle. It also checks when a level
 * video pauses play. Each test edits the settings tables through Play.Settings before the race
 * starts, so the race takes its shape from those values. Crash, Win and Hold set up the common
 * situations and return what later assertions check. The tests share engine state such as
 * Time.timeScale and PlayerPrefs, which the assembly-wide switch-off of parallel test runs keeps
 * apart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceRulesTests
{
	/// <summary>
	/// Race settings are keyed by setting name, then by race index as text, so
	/// Races["WinDistance"]["1"] is the win distance used while RaceIndex is 1.
	/// </summary>
	static Dictionary<string, Dictionary<string, object>> Races => Play.Settings.Settings["races"];

	/// <summary>
	/// Call it again after time has run rather than reusing an old list, since cars spawn and go as
	/// the race moves on.
	/// </summary>
	static List<TrafficCar> Traffic() => Engine.SceneObjects.Select(g => g.GetComponent<TrafficCar>()).Where(t => t != null).ToList();

	/// <summary>A traffic car held still at an offset from the player's car.</summary>
	static GameObject Hold(GameObject car, bool forward, Vector3 offset)
	{
		// First throws if no traffic car of that direction exists yet, so the race must have
		// spawned traffic before Hold is called.
		var other = Traffic().First(t => t.Isforward == forward).gameObject;
		// A kinematic body is not moved by physics, so the car stays exactly where it is put, as
		// an obstacle.
		other.GetComponent<Rigidbody>().isKinematic = true;
		// The offset is in world units from the player's car: (0, 0, 4) puts it 4 ahead in the
		// same lane, and (1.7, 0, 0.5) puts it alongside.
		other.transform.position = car.transform.position + offset;
		return other;
	}

	/// <summary>A race whose car stands still, killed head-on by an oncoming car, until the repair panel opens.</summary>
	static GameObject Crash()
	{
		// Acceleration 0 keeps the player's car standing, so the held oncoming car decides when
		// the hit comes.
		var car = DrivingTests.Race(() => Play.Settings.Settings["cars"]["acceleration"]["Sedan"] = 0f);
		var oncoming = Hold(car, false, new Vector3(0, 0, 4));
		// The side-contact test shows the panel still closed 2.7 s after a head-on placement and
		// open by 3.3 s, so 3.3 s is the shortest run that reaches it.
		Play.Do("run 3.3");
		Assert.True(Play.Named("RepairPanel").activeSelf);
		// The oncoming car is returned so the revive test can check that it was removed.
		return oncoming;
	}

	/// <summary>A race of 20 m, played until it is won.</summary>
	static ComboService Win(Action before = null)
	{
		DrivingTests.Race(() =>
		{
			before?.Invoke();
			// The before action runs first, so a changed RaceIndex picks the key; for example
			// RaceIndex 2 writes WinDistance["2"] = 20.
			Races["WinDistance"][Play.Player.RaceIndex.ToString()] = 20f;
		});
		Play.Do("run 3");
		Assert.Equal(PlayerState.Win, Play.Find<RacesHandler>().PlayerState);
		// Callers compute expected coins from this service, since combo points depend on the
		// traffic met.
		return Play.Find<ComboService>();
	}

	[Fact]
	public void TrafficRunsPerLaneAtTheCurrentRacesSpeedsAndGapsAndGoesOncePassed()
	{
		Play.Start();
		Play.Player.RaceIndex = 1;
		// Min and max are set equal so every car in race 1 gets an exact speed in km/h and an
		// exact gap along z.
		foreach (var (key, value) in new[] { ("carMinSpeedForward", 36f), ("carMaxSpeedForward", 36f), ("carMinSpeedBackward", 72f), ("carMaxSpeedBackward", 72f),
			("spawnMinDistanceForward", 30f), ("spawnMaxDistanceForward", 30f), ("spawnMinDistanceBackward", 40f), ("spawnMaxDistanceBackward", 40f) })
			Races[key]["1"] = value;
		DrivingTests.FromGarage();
		Play.Do("run 1");
		var traffic = Traffic();
		// Each tuple is a lane centre x, an expected speed and a gap. A negative speed marks the
		// oncoming lanes at negative x.
		foreach (var (x, speed, gap) in new[] { (4.5f, 36f, 30f), (1.5f, 36f, 30f), (-1.5f, -72f, 40f), (-4.5f, -72f, 40f) })
		{
			// These are the cars within 0.1 of the lane centre, sorted by z so that neighbours can
			// be compared.
			var lane = traffic.Where(t => Mathf.Abs(t.transform.position.x - x) < 0.1f).OrderBy(t => t.transform.position.z).ToList();
			Assert.True(lane.Count >= 3);
			// A forward z of +1 or -1, to 3 places, shows that each car faces its lane's
			// direction.
			Assert.All(lane, t => Assert.Equal(Math.Sign(speed), t.transform.forward.z, 3));
			// Velocity is in m/s, and multiplying by 3.6 gives km/h. The sign turns oncoming
			// speeds positive, so -20 m/s gives 72, inside 71.8 to 73.
			Assert.All(lane, t => Assert.InRange(t.GetComponent<Rigidbody>().velocity.z * 3.6f * Math.Sign(speed), Math.Abs(speed) - 0.2f, Math.Abs(speed) + 1));
			// Zip pairs each car with the one behind it, so every difference is a positive gap
			// between neighbours, and it must lie from gap - 1 to gap + 0.2.
			Assert.All(lane.Skip(1).Zip(lane), p => Assert.InRange(p.First.transform.position.z - p.Second.transform.position.z, gap - 1, gap + 0.2f));
		}
		// This is the oncoming car with the lowest z. Once it is destroyed, Unity's overloaded ==
		// reports it as null.
		var first = traffic.Where(t => !t.Isforward).OrderBy(t => t.transform.position.z).First();
		Play.Do("run 4");
		Assert.True(first == null);
		var z = Play.Named("Sedan(Clone)").transform.position.z;
		// No traffic may remain more than 50 behind the player's car.
		Assert.All(Traffic(), t => Assert.True(t.transform.position.z > z - 50));
	}

	[Fact]
	public void AgainstTrafficAndCloseChainedPassesCountComboPoints()
	{
		Play.Start();
		// Race 0's oncoming traffic is fixed at 72 km/h and 25 apart, so passes come at a steady
		// rate.
		foreach (var key in new[] { "carMinSpeedBackward", "carMaxSpeedBackward" })
			Races[key]["0"] = 72f;
		foreach (var key in new[] { "spawnMinDistanceBackward", "spawnMaxDistanceBackward" })
			Races[key]["0"] = 25f;
		DrivingTests.FromGarage();
		var car = Play.Named("Sedan(Clone)");
		var combo = Play.Find<ComboService>();
		// x -1.5 is an oncoming lane centre, so the car drives against traffic.
		car.transform.position = new Vector3(-1.5f, 0, 7);
		Play.Do("run 1.2");
		var show = Play.Do("show");
		Assert.Contains("AgainstTraffic \"AGAINST TRAFFIC\"", show);
		Assert.Contains("OppositeLabel(Clone) \"AGAINST TRAFFIC!\"", show);
		Assert.Equal(2, combo.ComboRewardRaceBackward);

		// x 0.8 lies on the forward side, so the against-traffic label clears while passes keep
		// counting.
		car.transform.position = new Vector3(0.8f, 0, 7);
		Play.Do("run 2.6");
		show = Play.Do("show");
		// A name followed directly by a newline means that label shows no text.
		Assert.Contains("AgainstTraffic\n", show);
		Assert.Contains("NearLabel(Clone) \"NEAR!\"", show);
		Assert.Contains("BonusXLabel(Clone) \"x2\"", show);
		// At least 9 near-car points, earned while chained passes raise the x2 bonus label.
		Assert.True(combo.ComboRewardRaceNearCar >= 3 + 6);
		Assert.Contains($"Score \"{combo.ComboRewardRace}\"", show);
	}

	[Fact]
	public void SideContactCostsHealthEveryHalfSecondAndHeadOnKills()
	{
		var car = DrivingTests.Race(() =>
		{
			Play.Settings.Settings["cars"]["acceleration"]["Sedan"] = 0f;
			// damageSide 0.2 comes off a full health of 1, so the first side hit leaves 0.8.
			Play.Settings.Settings["cars"]["damageSide"]["Sedan"] = 0.2f;
		});
		var handler = car.GetComponent<CarCollideHandler>();
		Hold(car, true, new Vector3(1.7f, 0, 0.5f));
		// Frames are stepped until the first hit lands, for at most 60 frames.
		for (int i = 0; i < 60 && handler.Health == 1; i++)
			Engine.Frame();
		Assert.Equal(0.8f, handler.Health, 3);
		// A spires clone appears beside the car, at an x that starts with 2.
		Assert.Contains("spires(Clone) @(2.", Play.Do("show"));
		// With the durability bonus a side hit costs 0.1 instead of 0.2, as the drop from 0.8 to
		// 0.7 below shows.
		Play.Find<BonusesAds>().AddBounus(AdsType.DoubleDurabilityBeforeRace);
		// No second hit lands 0.25 s after the first; by 0.65 s the half-second repeat has taken
		// 0.1.
		Play.Do("run 0.25");
		Assert.Equal(0.8f, handler.Health, 3);
		Play.Do("run 0.4");
		Assert.Equal(0.7f, handler.Health, 3);
		Assert.Contains("Health slider 0.7", Play.Do("show"));

		// A car 4 ahead in the same lane, coming the other way, empties health at once despite the
		// bonus.
		Hold(car, false, new Vector3(0, 0, 4));
		Play.Do("run 0.2");
		Assert.Equal(0, handler.Health);
		Assert.Contains("BrokenGlass image glass", Play.Do("show"));
		// The kill slows time to 0.2, turns steering off and marks the race lost before the panel
		// opens.
		Assert.Equal(0.2f, Time.timeScale);
		Assert.False(car.GetComponent<CarSteeringController>().enabled);
		Assert.Equal(PlayerState.Loose, Play.Find<RacesHandler>().PlayerState);
		Play.Do("run 2.5");
		Assert.False(Play.Named("RepairPanel").activeSelf);
		Play.Do("run 0.6");
		Assert.True(Play.Named("RepairPanel").activeSelf);
		Assert.True(Time.timeScale < 0.001f);
	}

	[Fact]
	public void ClockRunningOutLosesTheRaceAndOpensTheGameOverMenuWithoutRewards()
	{
		// A RaceTime of 1 for race 0 lets the clock run out within the 1.2 s run.
		DrivingTests.Race(() => Races["RaceTime"]["0"] = 1f);
		Play.Do("run 1.2");
		var show = Play.Do("show");
		Assert.Equal(PlayerState.Loose, Play.Find<RacesHandler>().PlayerState);
		Assert.True(Time.timeScale < 0.001f);
		Assert.Contains("TimeLeft \"0:00\"", show);
		Assert.Contains("GameOverMenu", show);
		Assert.DoesNotContain("RewardPanel", show);
		Assert.DoesNotContain("DoubleCoinsButton", show);
		// A loss moves neither coins nor the race index.
		Assert.Equal((0, 0), (Play.Player.Coins, Play.Player.RaceIndex));
	}

	[Fact]
	public void WinningPaysRewardAndCombosTwiceWithTheBonusAndMovesTheRaceOn()
	{
		var combo = Win(() => Play.Find<BonusesAds>().AddBounus(AdsType.DoubleCoinsBeforeRace));
		// With DoubleCoinsBeforeRace the win pays (100 + combo) twice; a combo of 7 gives 2 * 107
		// = 214.
		Assert.Equal(2 * (100 + combo.ComboRewardRace), Play.Player.Coins);
		Assert.Equal(1, Play.Player.RaceIndex);
		// The advanced index is already saved as JSON under the PlayerData key.
		Assert.Contains("\"RaceIndex\":1", PlayerPrefs.GetString("PlayerData"));
		var show = Play.Do("show");
		Assert.Contains("RaceReward \"100\"", show);
		Assert.Contains($"NearCarReward \"{combo.ComboRewardRaceNearCar}\"", show);
		Assert.Contains($"BackwardReward \"{combo.ComboRewardRaceBackward}\"", show);
		Assert.Contains($"TotalReward \"{100 + combo.ComboRewardRace}\"", show);
		Assert.Contains("DoubleCoinsButton image [click]", show);
	}

	[Fact]
	public void TheLastRaceOnceWonShowsAndPaysItsRewardAndTheNextButtonRunsItAgain()
	{
		// Console output is captured so that any error logged while the last race runs again can
		// be checked at the end.
		var log = new StringWriter();
		Console.SetOut(log);
		// Race 2 pays 200, and the win moves the index to 3.
		var combo = Win(() => Play.Player.RaceIndex = 2);
		var coins = 200 + combo.ComboRewardRace;
		Assert.Equal((coins, 3), (Play.Player.Coins, Play.Player.RaceIndex));
		var show = Play.Do("show");
		Assert.Contains("RaceReward \"200\"", show);
		Assert.Contains($"TotalReward \"{coins}\"", show);
		Play.Do("click DoubleCoinsButton");
		Play.Do("run 0.2");
		Assert.Equal(2 * coins, Play.Player.Coins);
		// NextButton leads back to the Main scene; frames are stepped until it is active.
		Play.Do("click NextButton");
		while (Engine.ActiveScene != "Main")
			Engine.Frame();
		// The cut scene is shortened so that the race is under way within the next 0.5 s.
		Play.Find<CutScene>().Seconds = 0.1f;
		Play.Do("run 0.5");
		show = Play.Do("show");
		Assert.Contains("Level \"level: 3\"", show);
		// Level 3 shows a distance of 20, the value set under index 2, so a race past the last one
		// takes its settings.
		Assert.Contains("time left 1:30, distance left 20", show);
		Play.Do("run 6");
		Assert.Equal(PlayerState.Win, Play.Find<RacesHandler>().PlayerState);
		// The doubled first win plus a fresh 200 and the new race's combo points.
		Assert.Equal(2 * coins + 200 + Play.Find<ComboService>().ComboRewardRace, Play.Player.Coins);
		Assert.DoesNotContain("error:", log.ToString());
	}

	[Fact]
	public void GarageButtonGoesBackThroughTheLoadingScreenKeepingCoinsAndProgress()
	{
		var combo = Win();
		var coins = 100 + combo.ComboRewardRace;
		// The garage button passes through LoadingScreen on the way to Garage.
		Play.Do("click GarageButton");
		Assert.Contains("scene LoadingScreen", Play.Do("show"));
		Play.Do("run 0.5");
		var show = Play.Do("show");
		Assert.Contains("scene Garage", show);
		Assert.Contains($"player: coins {coins}, car Sedan, race index 1", show);
		Assert.Contains($"Coins \"{coins}\"", show);
	}

	[Fact]
	public void FinishedReviveAdRepairsTheCarAndTheRaceGoesOn()
	{
		var oncoming = Crash();
		var car = Play.Named("Sedan(Clone)");
		var race = Play.Find<RacesHandler>();
		// Time left before the revive, to compare with the time after it.
		var left = race.GetTimeLeft().TotalSeconds;
		// The car is tilted so the test can see the repair resetting its rotation.
		car.transform.Rotate(10, 0, 5);
		Play.Do("click RepairButton");
		Play.Do("run 0.2");
		Assert.Equal(1, car.GetComponent<CarCollideHandler>().Health);
		Assert.Equal(Quaternion.identity, car.transform.rotation);
		Assert.True(oncoming == null);
		Assert.True(car.GetComponent<CarSteeringController>().enabled);
		Assert.Equal((PlayerState.Play, 1f), (race.PlayerState, Time.timeScale));
		// The revive adds close to 15 s; the lower bound leaves 0.5 s for the clock running during
		// the step.
		Assert.InRange(race.GetTimeLeft().TotalSeconds, left + 14.5, left + 15);
		var show = Play.Do("show");
		// After the repair the broken glass shows no image.
		Assert.Contains("BrokenGlass\n", show);
		Assert.DoesNotContain("RepairPanel", show);
		Assert.DoesNotContain("GameOverMenu", show);
	}

	[Fact]
	public void SkippedReviveAdEndsTheRaceAndNoAdReadyOpensTheEndPanel()
	{
		Crash();
		// This host command sets how the next revive ad ends; notready below makes the ad
		// unavailable.
		Play.Do("ad skipped");
		Play.Do("click RepairButton");
		Play.Do("run 0.2");
		var show = Play.Do("show");
		Assert.Contains("GameOverMenu", show);
		Assert.DoesNotContain("RepairPanel", show);
		Assert.Equal(0, Play.Find<CarCollideHandler>().Health);
		Assert.Equal(PlayerState.Loose, Play.Find<RacesHandler>().PlayerState);

		// Crash starts a new race, so a second crash can follow in the same test.
		Crash();
		Play.Do("ad notready");
		Play.Do("click RepairButton");
		Play.Do("run 0.1");
		show = Play.Do("show");
		Assert.Contains("GameOverMenu", show);
		Assert.Contains("NoInternetLabel(Clone) \"NO INTERNET\"", show);
		Assert.DoesNotContain("RepairPanel", show);
	}

	[Fact]
	public void DoubleCoinsAdAfterAWinPaysTheRewardAgainOnce()
	{
		var combo = Win();
		var coins = 100 + combo.ComboRewardRace;
		Play.Do("click DoubleCoinsButton");
		Play.Do("run 0.2");
		Assert.Equal(2 * coins, Play.Player.Coins);
		var show = Play.Do("show");
		// After doubling, the panel shows the doubled figures: 200, and 200 plus twice the combo.
		Assert.Contains("RaceReward \"200\"", show);
		Assert.Contains($"TotalReward \"{200 + 2 * combo.ComboRewardRace}\"", show);
		// The button loses its image and an Inactive image appears; a second click pays nothing
		// more.
		Assert.Contains("DoubleCoinsButton [click]", show);
		Assert.Contains("Inactive image", show);
		Play.Do("click DoubleCoinsButton");
		Play.Do("run 0.2");
		Assert.Equal(2 * coins, Play.Player.Coins);
	}

	[Fact]
	public void LevelVideoPausesTheRaceAfterEnoughRacesWonThisSession()
	{
		Play.Start();
		// With one level between videos, the video falls due after the first win.
		Play.Find<UnityAds>().LevelsBetweenVideos = 1;
		Races["WinDistance"]["0"] = 20f;
		DrivingTests.FromGarage();
		Assert.Equal(1, Time.timeScale);
		Play.Do("run 6.5");
		Assert.Equal(PlayerState.Win, Play.Find<RacesHandler>().PlayerState);
		Play.Do("click NextButton");
		Assert.Equal("LoadingScreen", Engine.ActiveScene);
		while (Engine.ActiveScene != "Main")
			Engine.Frame();
		// Time is paused as Main loads, and one frame later it runs again with no further video
		// due.
		Assert.True(Time.timeScale < 0.001f);
		Engine.Frame();
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.Find<UnityAds>().NeedShowAdsBeforeRace());
	}
}
