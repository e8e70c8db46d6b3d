/*
 * Loads the player's saved progress from PlayerPrefs as JSON, or builds a default player on first
 * run. It attaches the change callbacks that turn coin and controller changes into events, and
 * loads every car prefab listed in the cars settings table. It saves again on each coin change and
 * when disabled. Car and color defaults come from SettingsHolder, keyed by the column after the
 * first in each table's first row. The object persists across scene loads, and a later copy
 * destroys itself.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CommonDataLoader : ServicesProviderCommon, IEventHandler
{
    private const string PlayerDataName = "PlayerData";

	private static CommonDataLoader Instance;
	public int FrameRate = 60;

	public PlayerData PlayerData { get; private set; }

	public Dictionary<string, GameObject> CarsPrefabs { get; private set; }

	void Awake()
	{
		Application.targetFrameRate = FrameRate;
		// Must run before LoadCars, which writes missing color entries into PlayerData.CarColors.
		LoadPlayerPrefs();
		LoadCars();
		int coins = PlayerData.Coins;
		// Announces the loaded balance, with the whole balance as the delta.
		EventSystemCommon.AddEvent(new CoinsChangedEvent { Current = coins, Delta = coins });
		DontDestroyOnLoad(transform.gameObject);
		// The duplicate check runs after the data load, so a second instance still loads before it
		// is destroyed.
		if (Instance != null) {
			DestroyImmediate(gameObject);
		}
		else {
			Instance = this;
		}
	}
	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is CoinsChangedEvent) {
			SavePlayerPrefs();
		}
	}
	public void StartRace()
	{
		SceneManager.LoadScene("LoadingScreen");
		// The target scene name is stored for the loading screen to read; LoadScene completes on
		// the next frame, so the key is set by the time that scene starts.
		PlayerPrefs.SetString("ScenesName", "Main");
	}

	public void StartGarage()
	{
		SceneManager.LoadScene("LoadingScreen");
		PlayerPrefs.SetString("ScenesName", "Garage");
	}

	public void LoadPlayerPrefs()
	{
		// With no saved entry, the literal "null" deserializes to null and sends control to the
		// default-player branch.
		var data = PlayerPrefs.GetString(PlayerDataName, "null");
		var settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.All,
		};
		PlayerData = JsonConvert.DeserializeObject<PlayerData>(data, settings);

		if (PlayerData == null) {
			PlayerData = CreateDefaultPlayer();
			SetBoughtFirstColor();
		}

		// These callbacks are not persisted, so they are attached after every load; PlayerData
		// calls them without a null check.
		PlayerData.CoinsChanged = delta => {
			EventSystemCommon.AddEvent(new CoinsChangedEvent { Current = PlayerData.Coins, Delta = delta });
		};

		PlayerData.ControllTypeChanged = (controllerType) => {
			EventSystemCommon.AddEvent(new ControllerSettingsChangedEvent { ControllerType = controllerType });
		};
	}

	public void SavePlayerPrefs()
	{
		var settings = new JsonSerializerSettings
		{
			TypeNameHandling = TypeNameHandling.All,
		};
		var data = JsonConvert.SerializeObject(PlayerData, settings);
		PlayerPrefs.SetString(PlayerDataName, data);
	}

    public PlayerData CreateDefaultPlayer()
    {
		// Takes the key after the first column of the cars table's first row, which is the same
		// key GetFirstKey would return.
		var firstKey = SettingsHolder.Settings["cars"].First().Value.Skip(1).First().Key;
		return new PlayerData {
			BoughtCars = GetDefaultBouthCars(firstKey),
			CarColors = new Dictionary<string, string>(),
			CurrentCar = firstKey,
			RaceIndex = 0,
			ControllerType = ControllerType.Steering
		};
	}

	public void SetBoughtFirstColor()
	{
		string firstColorKey = SettingsHolder.GetFirstKey(SettingsHolder.Colors);

		foreach (var item in PlayerData.BoughtCars)
		{
			item.Value.Clear();
			item.Value.Add(firstColorKey);
		}

		// Values are reassigned by index instead of in a foreach, because changing a dictionary
		// while enumerating it throws.
		for (int i = 0; i < PlayerData.CarColors.Count; i++)
		{
			var key = PlayerData.CarColors.ElementAt(i).Key;
			PlayerData.CarColors[key] = firstColorKey;
		}
	}

	public void ClearBoughtCars()
	{
		string firstKeyCars = SettingsHolder.GetFirstKey(SettingsHolder.Cars);
		// Leaves only the first car, owning just the first color, and makes it the current car.
		PlayerData.BoughtCars = GetDefaultBouthCars(firstKeyCars);
		PlayerData.CurrentCar = firstKeyCars;
	}

	private void OnDisable()
    {
		SavePlayerPrefs();
	}

	private Dictionary<string, List<string>> GetDefaultBouthCars(string carName)
	{
		string firstKeyColor = SettingsHolder.GetFirstKey(SettingsHolder.Colors);
		return new Dictionary<string, List<string>> { { carName, new List<string> { firstKeyColor } } };
	}

	private void LoadCars()
	{
		string firstKeyColor = SettingsHolder.GetFirstKey(SettingsHolder.Colors);

		CarsPrefabs = new Dictionary<string, GameObject>();
		foreach (var keyValue in SettingsHolder.Settings[SettingsHolder.Cars].First().Value.Skip(1))
		{
			// Each car key is also a Resources path; the prefab's CarInfo.Name is overwritten with
			// that key, which then becomes the dictionary key.
			var car = Resources.Load(keyValue.Key) as GameObject;
			var name = car.GetComponent<CarInfo>().Name = keyValue.Key ;
			// Dictionary.Add throws if two columns share a key.
			CarsPrefabs.Add(name, car);
			// Saved colors are kept, and only cars with no entry get the first color.
			if (!PlayerData.CarColors.ContainsKey(keyValue.Key))
				PlayerData.CarColors.Add(keyValue.Key, firstKeyColor);
		}
	}
}
