/*
 * Smoke tests for the game's start-up that fail on any console line containing "error". Console
 * output is redirected to a StringWriter before the game starts, so everything the game logs
 * during start-up is captured.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void GarageOpensWithTheStartingCarItsValuesTheCarListTasksAndNoCoins()
	{
		var log = new StringWriter();
		// Redirecting must happen before the start, or errors logged while the scenes load go to
		// the real console and the check misses them.
		Console.SetOut(log);
		Play.Start();
		Play.Do("run 1");
		var show = Play.Do("show");
		Assert.Contains("scene Garage", show);
		Assert.Contains("player: coins 0, car Sedan", show);
		Assert.Contains("CarName \"Sedan\"", show);
		Assert.Contains("Speed \"160\"", show);
		Assert.Contains("Power \"0.9\"", show);
		Assert.Contains("Cost \"0\"", show);
		Assert.Contains("Rank \"1\"", show);
		Assert.Contains("Class \"C\"", show);
		Assert.Contains("CarItem(Clone) \"Coupe\"", show);
		Assert.Equal(3, show.Split("task: ").Length - 1);
		Assert.DoesNotContain("error", log.ToString());
	}

	[Fact]
	public void TasksClickedRightAfterTheStartShowTheirTextsWithoutErrors()
	{
		var log = new StringWriter();
		Console.SetOut(log);
		PlayerPrefs.DeleteAll();
		// Host.Start on freshly deleted prefs, with no frames run, so the tasks panel is opened
		// before any Update.
		Host.Start();
		Host.Execute("click TasksButton");
		var show = Host.Execute("show");
		Assert.DoesNotContain("error", log.ToString());
		// Counts the lines indented four spaces that read Task plus a digit followed by a
		// non-empty quoted text; an empty text would not match.
		Assert.Equal(3, Regex.Matches(show, "\n    Task\\d \"[^\"]+\"").Count);
	}
}
