/*
 * Keeps the player supplied with three distinct tasks drawn from the "tasks" settings, passes
 * every game event to them and pays out those that finish. Templates are loaded once in Start. The
 * list is refilled at start, when a race car is created and when the garage loads, and refresh
 * events are sent afterwards. Each Update lets tasks check progress and removes the finished ones.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;
using System;
using Assets.Scripts;
using Assets.Scripts.Events;

public class TasksService : ServicesProviderCommon, IEventHandler
{
	const int maxTasks = 3;

	private List<TaskBase> TaskTemplates = new List<TaskBase>();

	public void EventHandler(IEvent gameEvent)
	{
		// Tasks see each event before any refill, so tasks added below miss the event that
		// triggered the refill.
		CommonDataLoader.PlayerData.TasksData.Tasks.ForEach(x => x.EventHandler(gameEvent, this));

		if (gameEvent is CarCreatedEvent)
		{
			AddNecessaryTasks();
			EventSystemCommon.AddEvent(new RaceTasksRefreshedEvent());
		}

		if (gameEvent is LevelLoadedEvent && (gameEvent as LevelLoadedEvent).Level == LevelType.Garage)
		{
			AddNecessaryTasks();
			EventSystemCommon.AddEvent(new GarageTasksRefreshed());
		}
	}

	private void Start()
	{
		if (CommonDataLoader.PlayerData.TasksData == null)
		{
			CommonDataLoader.PlayerData.TasksData = new TasksData();
		}

		if (CommonDataLoader.PlayerData.TasksData.Tasks == null)
		{
			CommonDataLoader.PlayerData.TasksData.Tasks = new List<TaskBase>();
		}

		LoadTemplates();
		AddNecessaryTasks();
	}

	private void LoadTemplates()
	{
		var tasksSection = SettingsHolder.Settings["tasks"];
		foreach (var task in tasksSection)
		{
			string taskName = (string)task.Value[TasksParams.NameType];

			// Entries with an empty key are skipped rather than treated as an error.
			if (taskName == string.Empty)
			{
				continue;
			}

			float targetValue = (float)task.Value[TasksParams.TargetValue];
			int taskReward = (int)(float)task.Value[TasksParams.RewardValue];
			Type taskType;
			if (!TasksKeys.Keys.TryGetValue(taskName, out taskType))
			{
				throw new Exception(string.Format("task name {0} from config {1} no found in TasksKeys dictionary", taskName, "tasks"));
			}

			var newTask = CreateInstanceTask(taskType, targetValue, taskReward,this);
			// Duplicate entries with the same type, target and reward collapse into one template.
			bool isNewTemplate = TaskTemplates.All(templateTask => !IsEqualTask(templateTask, newTask));
			if (isNewTemplate)
			{
				TaskTemplates.Add(newTask);
			}
		}

		// Fewer than maxTasks distinct templates could leave no unused template while filling
		// three slots, so loading fails early.
		if (TaskTemplates.Count < maxTasks)
		{
			throw new Exception(string.Format("count original tasks in task config (now:{0}) should be greatest than {1}", TaskTemplates.Count,2));
		}
	}

	private void AddNecessaryTasks()
	{
		// Zero or negative when the list already holds three or more, in which case nothing is
		// added.
		int countTasks = maxTasks - CommonDataLoader.PlayerData.TasksData.Tasks.Count;

		for (int i = 0; i < countTasks; i++)
		{
			AddRandomTask();
		}
	}

	private void Update()
	{
		List<TaskBase> tasksForRemove = new List<TaskBase>();

		if (Input.GetKeyDown(KeyCode.T))
		{
			CommonDataLoader.PlayerData.TasksData.Tasks.First().IsFinished = true;
		}

		foreach (TaskBase task in CommonDataLoader.PlayerData.TasksData.Tasks)
		{
			task.UpdateCommon(this);

			if (task.IsFinished)
			{
				tasksForRemove.Add(task);
			}
		}

		// Removal happens in a second loop because changing the list inside its foreach would
		// throw.
		foreach (TaskBase task in tasksForRemove)
		{
			CommonDataLoader.PlayerData.IncrementCoins(task.Reward);
			EventSystemCommon.AddEvent(new TaskRemovedEvent() { Task = task });
			CommonDataLoader.PlayerData.TasksData.Tasks.Remove(task);
			Debug.Log("task finished " + task + " " + task.GetDescription(this));
		}
	}

	public static TaskBase CreateInstanceTask(Type taskType, float targetValue, int reward,ServicesProviderCommon servicesProviderCommon)
	{
		// Every task type must have a constructor taking (provider, target, reward), as
		// ProximityRaces does, or creation throws.
		TaskBase newTask = (TaskBase)Activator.CreateInstance(taskType, servicesProviderCommon, targetValue, reward);
		return newTask;
	}

	private void AddRandomTask()
	{
		var newTask = GetRandomTask();
		CommonDataLoader.PlayerData.TasksData.Tasks.Add(newTask);
		EventSystemCommon.AddEvent(new TaskAddedEvent { Task = newTask });
	}

	private TaskBase GetRandomTask()
	{
		var currentTasks = CommonDataLoader.PlayerData.TasksData.Tasks;
		// Candidates are templates matching no held task, so a new task never duplicates one
		// already held.
		var canCreateTasks = TaskTemplates.Where(template => currentTasks.All(current => !IsEqualTask(current, template))).ToList();

		var template = canCreateTasks.Shuffle().First();

		// A fresh instance is built rather than the template reused, so its constructor captures
		// the current counters as its baseline.
		return CreateInstanceTask(template.GetType(), template.TargetValue, template.Reward,this);
	}

	private bool IsEqualTask(TaskBase a, TaskBase b)
	{
		bool isSameType = a.GetType() == b.GetType();
		bool isSameValues = a.Reward == b.Reward && a.TargetValue == b.TargetValue;
		return isSameType && isSameValues;
	}
}
