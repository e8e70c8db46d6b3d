/*
 * Serializable player progress shared by tasks: lifetime race counters written by ComboService and
 * RacesHandler, and the list of active tasks.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TasksData
{
	public double DistanceBackwardRaces { get; set; }

	public double DistanceRaces { get; set; }

	public TimeSpan TimeBackwardRaces { get; set; }

	public int ProximityCarsRaces { get; set; }

	public int ComboRewardRaces { get; set; }

	public List<TaskBase> Tasks { get; set; }
}
