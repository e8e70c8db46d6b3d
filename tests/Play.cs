// Starts a new game the way the example does, on fresh player data, and reads what the game holds.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static void Start(string scene = "Garage")
	{
		PlayerPrefs.DeleteAll();
		Host.Start(scene);
	}

	public static string Do(string command) => Host.Execute(command);

	public static T Find<T>() where T : Component => Engine.SceneObjects.SelectMany(g => g.GetComponents<T>()).FirstOrDefault();

	public static GameObject Named(string name) => Engine.SceneObjects.FirstOrDefault(g => g.name == name);

	public static PlayerData Player => Find<CommonDataLoader>().PlayerData;

	public static SettingsHolder Settings => Find<SettingsHolder>();
}
