/*
 * Keeps one MusicHolder per level type, each with its own AudioSource. On a level-load event it
 * stops all of them and plays the one for the loaded level, and it drives the active holder every
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
 
public class MusicService : MonoBehaviour, IEventHandler
{

	private string[] MusicsRace = new string[] { "carRace", "rockFPS" };
	private string[] MusicsGarage = new string[] { "Garage" };
	Dictionary<LevelType, MusicHolder> holders;

	public void Start()
	{
		// Each holder gets a separate AudioSource, so stopping one never cuts another's clip.
		holders = new Dictionary<LevelType, MusicHolder> {
			{ LevelType.Race, new MusicHolder(MusicsRace, gameObject.AddComponent<AudioSource>()) },
			{ LevelType.Garage, new MusicHolder(MusicsGarage, gameObject.AddComponent<AudioSource>()) },
		};
	}

	private void Update()
	{
		foreach (var item in holders.Values) {
			item.Update();
		}
	}

	public void EventHandler(IEvent gameEvent)
	{
		// A disabled service ignores level changes and keeps its current music state.
		if (gameEvent is LevelLoadedEvent && this.enabled) {
			var level = (gameEvent as LevelLoadedEvent).Level;
			// Everything stops first, so a level with no holder ends up silent and only logs a
			// warning.
			holders.Values.ToList().ForEach(x => x.Stop());
			if (holders.ContainsKey(level))
				holders[level].Play();
			else
				Debug.LogWarning("No music holder for '" + level + "' level");
		}
	}
}
