/*
 * Checks the task system: the player holds three tasks drawn from the tasks settings table, shown
 * in the garage and at race start. Tasks are finished by progress in a race, by changes made in
 * the garage, or by a key or cheat, and each is paid once and saved with the player data. Give
 * swaps in chosen tasks made by CreateInstanceTask with a target and a coin reward. Load and Race
 * go from the garage into a race, and Race also turns traffic off and skips the countdown so that
 * a test can place its own cars. Totals in TasksData run across races, and tasks that span several
 * races count only what is added after they were made.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class TasksTests
{
	static CommonDataLoader Loader => Play.Find<CommonDataLoader>();

	static List<TaskBase> Tasks => Play.Player.TasksData.Tasks;

	/// <summary>
	/// The test names only the task type, its target and its coin reward.
	/// </summary>
	static TaskBase Task<T>(float target, int reward) => TasksService.CreateInstanceTask(typeof(T), target, reward, Loader);

	static void Give(params TaskBase[] tasks)
	{
		// The player's own list is changed in place, so the game sees the new tasks.
		Tasks.Clear();
		Tasks.AddRange(tasks);
	}

	static void Load()
	{
		Play.Do("click PlayButton");
		// The loop runs in 0.05 s steps until the race scene's CutScene exists, which waits out
		// the loading.
		while (Play.Find<CutScene>() == null)
			Play.Do("run 0.05");
	}

	// A race with no traffic, its countdown skipped by the event that ends it.
	static Transform Race()
	{
		Load();
		Play.Find<TrafficCreator>().enabled = false;
		// Raising StartAnimationFinishedEvent ends the countdown at once.
		Play.Find<GameEventSystem>().AddEvent(new StartAnimationFinishedEvent());
		Play.Do("run 0.1");
		return Play.Find<CarInfo>().transform;
	}

	[Fact]
	public void ThreeTasksShowInTheGarageAndAtRaceStartUntilTheIntroEnds()
	{
		Play.Start();
		Play.Do("click TasksButton");
		var show = Play.Do("show");
		var texts = Tasks.Select(t => t.GetDescription(Loader)).ToList();
		Assert.Equal(3, texts.Distinct().Count());
		for (int i = 0; i < 3; i++)
		{
			// Each type's English template is looked up by class name, and the text before {0}
			// must open the description.
			var template = (string)Play.Settings.Settings["localisations"][Tasks[i].GetType().Name]["English"];
			Assert.StartsWith(template.Split("{0}")[0], texts[i]);
			Assert.Contains($"Task{i + 1} \"{texts[i]}\"", show);
		}
		Play.Do("click TasksClose");
		Assert.DoesNotContain("Task1", Play.Do("show"));

		Load();
		// In a 1.5 s cut scene the tasks show at 0.6 s and hide after the intro; a 4 s real-time
		// cap stops the loop.
		Play.Find<CutScene>().Seconds = 1.5f;
		var clock = System.Diagnostics.Stopwatch.StartNew();
		Play.Do("run 0.6");
		Assert.Contains($"Task1 \"{texts[0]}\"", Play.Do("show"));
		while (Play.Named("TasksContainer").activeSelf && clock.Elapsed.TotalSeconds < 4)
			Play.Do("run 0.1");
		Assert.DoesNotContain("Task1", Play.Do("show"));
	}

	[Fact]
	public void DrivingAgainstTrafficFinishesTheRaceTasksAndTheTotalsSinceTheTasksCame()
	{
		Play.Start();
		Play.Do("click SwipeButton");
		var totals = Play.Player.TasksData;
		// Totals start at 1000, so the multi-race tasks count only what this race adds.
		totals.DistanceRaces = totals.DistanceBackwardRaces = totals.ComboRewardRaces = 1000;
		totals.TimeBackwardRaces = System.TimeSpan.FromSeconds(1000);
		// Rewards are powers of two, so the coin total shows which tasks paid: 1 + 2 + 4 + 8 + 16
		// + 32 + 64 = 127 means all of them.
		Give(Task<BackwardDistanceRace>(5, 1), Task<BackwardDistanceRaces>(5, 2), Task<BackwardTimeRace>(1, 4), Task<BackwardTimeRaces>(1, 8),
			Task<ComboRace>(2, 16), Task<ComboRaces>(2, 32), Task<DistanceRaces>(8, 64));
		// x -2 puts the car on the oncoming side.
		Race().position = new Vector3(-2, 0, 7);
		Assert.Equal(7, Tasks.Count);
		Play.Do("run 1.5");
		Assert.Empty(Tasks);
		Assert.Equal(127, Play.Player.Coins);
	}

	[Fact]
	public void ANearPassFinishesTheProximityTasksButCountsOnlyPassesSinceTheTaskCame()
	{
		Play.Start();
		// The 100 earlier passes must not count toward the new ProximityRaces task.
		Play.Player.TasksData.ProximityCarsRaces = 100;
		var total = Task<ProximityRaces>(2, 2);
		Give(Task<ProximityRace>(1, 1), total, Task<ProximityComboRace>(1, 4));
		var car = Race();
		// A frozen truck 2.5 to the left and 2 ahead, its TrafficCar turned off, which the moving
		// car passes close by.
		var truck = Object.Instantiate(Play.Find<TrafficCreator>().CarPrefabs[0], car.position + new Vector3(-2.5f, 0, 2), Quaternion.identity);
		truck.GetComponent<TrafficCar>().enabled = false;
		truck.GetComponent<Rigidbody>().isKinematic = true;
		Play.Do("run 0.3");
		Assert.Equal(3, Tasks.Count);
		Play.Do("run 1.5");
		// Only the multi-race task remains, one pass short of its target of 2; the others pay 1 +
		// 4 = 5.
		Assert.Equal(new[] { total }, Tasks);
		Assert.Equal(5, Play.Player.Coins);
	}

	[Fact]
	public void AFinishedTaskPaysOnceShowsItsPopupTheListRefillsAndAllIsSaved()
	{
		Play.Start();
		var distance = Task<DistanceRaces>(2000, 100);
		Give(Task<BuyAnyColor>(1, 50), distance, Task<ComboRaces>(500, 100));
		Play.Do("click ColoursButton");
		Play.Do("click RED");
		// The first buy comes with no coins and the task stays. After 100 coins the buy leaves 50,
		// so it cost 100 and the task paid 50.
		Play.Do("click BuyColorButton");
		Play.Do("run 0.3");
		Assert.Equal(3, Tasks.Count);
		Play.Player.IncrementCoins(100);
		Play.Do("click BuyColorButton");
		Play.Do("run 0.3");
		Assert.Equal(50, Play.Player.Coins);
		Assert.Equal(2, Tasks.Count);

		Race();
		// Entering the race refills the list to three.
		Assert.Equal(3, Tasks.Count);
		Play.Player.TasksData.DistanceRaces += 2000;
		Play.Do("run 0.5");
		Assert.Contains($"TaskDoneLabel(Clone) \"{distance.GetDescription(Loader)}\"", Play.Do("show"));
		Assert.DoesNotContain(distance, Tasks);
		Assert.Equal(150, Play.Player.Coins);

		// Type names are written so the JSON also compares the concrete task types.
		var json = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
		var saved = JsonConvert.SerializeObject(Play.Player.TasksData, json);
		Play.Do("quit");
		Host.Start();
		// The restart refills the list to three; removing the added third leaves what was saved.
		Assert.Equal(3, Tasks.Count);
		Tasks.RemoveAt(2);
		Assert.Equal(saved, JsonConvert.SerializeObject(Play.Player.TasksData, json));
		Assert.Equal(150, Play.Player.Coins);
	}

	[Fact]
	public void TheTKeyFinishesTheFirstTaskAndTheCheatFinishesThemAll()
	{
		Play.Start();
		var first = Tasks[0];
		var rewards = Tasks.Sum(t => t.Reward);
		// Holding T for 0.3 s finishes only the first task.
		Play.Do("key T 0.3");
		Assert.Equal(2, Tasks.Count);
		Assert.DoesNotContain(first, Tasks);
		Assert.Equal(first.Reward, Play.Player.Coins);
		Play.Do("gui Cheats");
		Play.Do("gui finished tasks");
		Play.Do("run 0.1");
		Assert.Empty(Tasks);
		Assert.Equal(rewards, Play.Player.Coins);
	}

	// The race's task service reads the tasks table as edited in the garage.
	static void RaceWithTemplates(params string[] rows)
	{
		Play.Start();
		var table = Play.Settings.Settings["tasks"];
		table.Clear();
		for (int i = 0; i < rows.Length; i++)
			table[i.ToString()] = new Dictionary<string, object> { ["id"] = (float)i, ["key"] = rows[i], ["targetValue"] = 1000f, ["rewardValue"] = 10f };
		Tasks.Clear();
		Load();
		Play.Do("run 0.2");
	}

	[Fact]
	public void TasksAreDrawnFromTheTemplatesWithAKeyAndNeverRepeat()
	{
		// Duplicate and empty keys are skipped, so five rows give three distinct types.
		RaceWithTemplates("ComboRace", "ComboRace", "", "DistanceRaces", "ProximityRace");
		Assert.Equal(new[] { "ComboRace", "DistanceRaces", "ProximityRace" }, Tasks.Select(t => t.GetType().Name).OrderBy(n => n));
	}

	[Fact]
	public void FewerThanThreeDistinctTemplatesAreReported()
	{
		var log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		RaceWithTemplates("ComboRace", "ComboRace", "DistanceRaces");
		// With only two distinct templates the count is logged and just two tasks are filled.
		Assert.Contains("count original tasks in task config (now:2)", log.ToString());
		Assert.Equal(2, Tasks.Count);
	}

	[Fact]
	public void DescriptionsShowTheTargetAsTimeOrWhatIsLeftOfIt()
	{
		Play.Start();
		Play.Player.TasksData.DistanceBackwardRaces = 1000;
		Give(Task<BackwardDistanceRaces>(500, 1), Task<BackwardTimeRace>(10, 1), Task<ProximityRace>(5, 1));
		// The total rises by 120 after the task is made, so 380 of 500 are left; at 1600 the
		// figure stops at 0.
		Play.Player.TasksData.DistanceBackwardRaces = 1120;
		var show = Play.Do("show");
		Assert.Contains("task: Drive 380 m more against traffic (reward 1)", show);
		// Time targets print as hh:mm:ss.
		Assert.Contains("task: Drive 00:00:10 against traffic in one race", show);
		Assert.Contains("task: Pass 5 cars close in one race", show);
		Play.Player.TasksData.DistanceBackwardRaces = 1600;
		Assert.Contains("task: Drive 0 m more against traffic", Play.Do("show"));
	}

	[Fact]
	public void ATaskFinishedInTheGarageShowsItsPopup()
	{
		Play.Start();
		var first = Tasks[0].GetDescription(Loader);
		Play.Do("key T 0.3");
		Assert.Contains($"TaskDoneLabel(Clone) \"{first}\"", Play.Do("show"));
	}
}
