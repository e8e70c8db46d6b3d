/*
 * Maps each task class name to its type so config "key" strings can be turned into task instances.
 */
using System;
using System.Collections.Generic;

public class TasksKeys
{
	public static Dictionary<string, Type> Keys;

	static TasksKeys()
	{
		// Keys come from typeof(...).Name, so renaming a task class changes the string the tasks
		// config must use.
		Keys = new Dictionary<string, Type>
		{
			{ typeof(BackwardDistanceRace).Name, typeof(BackwardDistanceRace) },
			{ typeof(BackwardDistanceRaces).Name, typeof(BackwardDistanceRaces) },
			{ typeof(BackwardTimeRace).Name, typeof(BackwardTimeRace) },
			{ typeof(BackwardTimeRaces).Name, typeof(BackwardTimeRaces) },
			{ typeof(BuyAnyColor).Name, typeof(BuyAnyColor) },
			{ typeof(ComboRace).Name, typeof(ComboRace) },
			{ typeof(ComboRaces).Name, typeof(ComboRaces) },
			{ typeof(DistanceRaces).Name, typeof(DistanceRaces) },
			{ typeof(ProximityComboRace).Name, typeof(ProximityComboRace) },
			{ typeof(ProximityRace).Name, typeof(ProximityRace) },
			{ typeof(ProximityRaces).Name, typeof(ProximityRaces) }
		};
	}

}
