/*
 * Sets up a race scene in Awake. It resets the time scale and may show a pre-race ad. It then
 * builds the player's chosen car with its saved color at SpawnPosition and announces it with
 * CarCreatedEvent and LevelLoadedEvent. The car's scripts are enabled only once
 * StartAnimationFinishedEvent arrives.
 */
using UnityEngine;
using Assets.Scripts.Events;
using Assets.Scripts;

public class RaceLoaderService : ServicesProviderRace, IEventHandler
{
	private GameObject car;
	public float ColorIntensivity = 0.7f;

	public Vector3 SpawnPosition
	{
		get; private set;
	}

	private void Awake()
    {
		// A near-zero scale from the previous race's freeze would otherwise carry into this one;
		// the ad below may lower it again.
		Time.timeScale = 1;

		TryShowAds();

		// Evaluates to (1.5, 0, 7); RacesHandler measures race distance from this point.
		SpawnPosition = Vector3.forward * 7 + Vector3.right * 1.5f;

		EventSystemCommon.Init();

		car = Instantiate(CommonDataLoader.CarsPrefabs[CommonDataLoader.PlayerData.CurrentCar]);

        CarInfo carInfo = car.GetComponent<CarInfo>();

        string colorName = CommonDataLoader.PlayerData.CarColors[carInfo.Name];

        car.GetComponent<CarInfo>().SetColor(colorName, ColorIntensivity);

        car.GetComponent<Rigidbody>().isKinematic = false;

		car.transform.position = SpawnPosition;
		car.transform.rotation = Quaternion.identity;

		EventSystemCommon.AddEvent(new CarCreatedEvent() { Car = car });

		EventSystemCommon.AddEvent(new LevelLoadedEvent() { Level = LevelType.Race });
	}

	private void TryShowAds()
    {
		if (UnityAds.NeedShowAdsBeforeRace() && UnityAds.ShowAd(AdsType.levelVideo))
		{
			Time.timeScale = 0.00001f;
		}
	}

	private void EnableCar()
	{
		foreach (var scripts in car.GetComponents<MonoBehaviour>())
		{
			scripts.enabled = true;
		}
	}

	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is StartAnimationFinishedEvent)
		{
			EnableCar();
		}
	}
}
