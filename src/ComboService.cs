/*
 * Scores combo points for the player's car during a race: time spent in the opposite lanes and
 * close passes of traffic. The car arrives through CarCreatedEvent. Each Update then checks the
 * backward zone and the side raycasts on both flanks. Points go both to this race's totals and to
 * the persistent TasksData counters that tasks read.
 */
using UnityEngine;
using Assets.Scripts;
using System.Linq;
using Assets.Scripts.Events;
using System.Collections.Generic;
using System;

public class ComboService : ServicesProviderRace, IEventHandler
{
	/// <summary>
	/// Seconds a near-pass combo stays alive after the latest pass; each pass starts a fresh timer.
	/// </summary>
	private const float DelayNearCarCombo = 7;
	public int ComboRewardRaceBackward;
	public int ComboRewardRaceNearCar;

	private Timer timer = new Timer(0);

	private float carHalfWidth = 1.25f;

	/// <summary>
	/// Incremented before the reward is computed, so the reward sees at least 1; reset to 0 when
	/// the combo timer expires.
	/// </summary>
	private int proximityCombo = 0;
	private Timer proximityComboTimer;

	private GameObject car;
	private float leftDistance;

	private Dictionary<Vector3, GameObject> carDirection;
	private List<GameObject> oldNears;

	public bool IsBackward { get; private set; }
	public System.TimeSpan TimeBackwardRace { get; private set; }
	public int ProximityRace { get; private set; }

	public int ComboRewardRace
	{
		get
		{
			return ComboRewardRaceBackward + ComboRewardRaceNearCar;
		}
	}

	private MoveControllerBase moveController;

	void Start()
    {
		oldNears = new List<GameObject>();
		carDirection = new Dictionary<Vector3, GameObject>();

		// Backward means x below minus a third of one lane; with a road width of 12 and 4 lanes
		// the car must reach x < -1.
		leftDistance = RoadManager.RoadWidth / RoadManager.Lines / 3;
	}

	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is CarCreatedEvent)
		{
			car = (gameEvent as CarCreatedEvent).Car;
			moveController = car.GetComponent<MoveControllerBase>();
		}
	}

	private float timeBackwardNow = 0;

	void Update()
	{
		if (car == null || RaceManager.PlayerState == PlayerState.Loose || RaceManager.PlayerState == PlayerState.Win)
		{
			return;
		}

		if (car.transform.position.x < -leftDistance)
		{
			var deltaTime = System.TimeSpan.FromSeconds(Time.deltaTime);
			TimeBackwardRace += deltaTime;
			CommonDataLoader.PlayerData.TasksData.TimeBackwardRaces += deltaTime;

			timeBackwardNow += Time.deltaTime;

			if (!IsBackward)
			{
				EventSystemCommon.AddEvent(new MoedOnBackwardEvent());
				IsBackward = true;
				// The timer is started on entering the opposite lanes; each frame it reports
				// reset, one backward increment is added.
				timer.Start(1);
			}

			if (timer.IsReset())
			{
				var speedInKmH = Helper.M_SToKm_H(moveController.SpeedCurrent);
				// The increment grows with time spent backward and with speed: after 2 s at 100
				// km/h it is 1 + 2·4 + 2·1.5 = 12, truncated to int.
				var comboIncrement = 1 + timeBackwardNow * (speedInKmH / 25) + timeBackwardNow * 1.5f;
				IncrementComboRewardBackward((int)comboIncrement);
			}
		}
		else
		{
			timeBackwardNow = 0;
			IsBackward = false;
		}

		LogicProximity(Vector3.right);
		LogicProximity(Vector3.left);

		if (proximityComboTimer != null && proximityComboTimer.IsExpired())
		{
			proximityComboTimer = null;

			proximityCombo = 0;
		}
	}

	/// <summary>
	/// On each side, a car is first tracked when a side ray hits it. It is counted as passed once
	/// the ray hits no traffic car and the tracked car is behind the player.
	/// </summary>
	private void LogicProximity(Vector3 direction)
	{
		GameObject trackedCar = null;

		if (!carDirection.TryGetValue(direction, out trackedCar))
		{
			GameObject nearCar = GetNearCar(direction);
			if (nearCar != null && oldNears.Contains(nearCar) == false)
			{
				oldNears.Add(nearCar);
				carDirection.Add(direction, nearCar);

				// Bounds the history: on a fifth entry the two oldest are dropped, leaving three.
				if (oldNears.Count > 4)
				{
					oldNears.RemoveRange(0, 2);
				}
			}
			return;
		}

		if (trackedCar == null)
		{
			carDirection.Remove(direction);
			return;
		}

		if (!GetNearCar(direction))
		{
			// A car that left the ray while still ahead stays tracked and is not counted.
			bool isBackCar = trackedCar.transform.position.z < car.transform.position.z;
			if (isBackCar)
			{
				carDirection.Remove(direction);

				ProximityRace++;
				CommonDataLoader.PlayerData.TasksData.ProximityCarsRaces++;


				proximityComboTimer = new Timer(DelayNearCarCombo);
				proximityCombo++;

				EventSystemCommon.AddEvent(new NearCarMovedEvent() { Combo = proximityCombo });

				IncrementComboRewardNearCar(GetRawardNearCar(proximityCombo));
			}
		}
	}

	/// <summary>
	/// Sum of 3·k for k = 1..n; a third pass in a row gives 9 + 6 + 3 = 18 points.
	/// </summary>
	private int GetRawardNearCar(int proximityCount)
    {
		if (proximityCount == 1)
        {
			return proximityCount * 3;
        }

		return proximityCount * 3 + GetRawardNearCar(proximityCount - 1);
    }

	private void IncrementComboRewardBackward(int value)
	{
		ComboRewardRaceBackward += value;
		CommonDataLoader.PlayerData.TasksData.ComboRewardRaces += value;
	}

	private void IncrementComboRewardNearCar(int value)
	{
		ComboRewardRaceNearCar += value;
		CommonDataLoader.PlayerData.TasksData.ComboRewardRaces += value;
	}

	private GameObject GetNearCar(Vector3 direction)
	{
		int mask = LayerMask.GetMask("SideCollider");

		// The ray starts half a unit up and reaches 1.65 units to the side, on the SideCollider
		// layer only.
		Debug.DrawRay(car.transform.position + Vector3.up * 0.5f, direction * (carHalfWidth + 0.4f), Color.red);

		var allHitsNearCars = Physics.RaycastAll(
			car.transform.position + Vector3.up * 0.5f,
			direction, carHalfWidth + 0.4f,
			mask)
			.Where(x => x.collider.transform.root.gameObject.GetComponent<TrafficCar>() != null);

		// Only hits whose root carries TrafficCar count, and the root object is returned, so the
		// whole car is what gets tracked.
		return allHitsNearCars.Any() ? allHitsNearCars.FirstOrDefault().collider.gameObject.transform.root.gameObject : null;
	}
}
