/*
 * Keeps traffic flowing in lanes on both road sides once the player's car is known. Lanes come
 * from RoadManager's width and line count. Each frame every lane needing a car gets a random
 * prefab at its x, placed one random gap past its farthest car, with a random speed. Both ranges
 * are read from per-race settings. Every tick of removeCarsTime, cars the player has passed or
 * that fell below the player are killed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class TrafficCreator : ServicesProviderRace, IEventHandler
{
    public GameObject car { get; private set; }

    /// <summary>
    /// Setting names, each holding a value per race index, for the forward and backward spawn gaps
    /// and speeds.
    /// </summary>
    const string spawnMinDistanceForward = "spawnMinDistanceForward";
    const string spawnMaxDistanceForward = "spawnMaxDistanceForward";
    const string carMinSpeedForward = "carMinSpeedForward";
    const string carMaxSpeedForward = "carMaxSpeedForward";
    const string spawnMinDistanceBackward = "spawnMinDistanceBackward";
    const string spawnMaxDistanceBackward = "spawnMaxDistanceBackward";
    const string carMinSpeedBackward = "carMinSpeedBackward";
    const string carMaxSpeedBackward = "carMaxSpeedBackward";
    public bool IsEnableLightsInCars = false;
    public float SpawnDistance = 15;
    public bool SpawnOnlyOnes = false;
    public List<GameObject> CarPrefabs;
    private bool anySpawned = false;
    float _killOvertakeCarsActionTime = 0;
    private Timer removeCarsTime;
    private Dictionary<float, CarsAndDistance> forwards = new Dictionary<float, CarsAndDistance>();
    private Dictionary<float, CarsAndDistance> backwards = new Dictionary<float, CarsAndDistance>();

    private string raceKey
    {
        get { return RaceManager.RaceIdex.ToString(); }
    }

    private void Awake()
    {
        removeCarsTime = new Timer(2);
        _killOvertakeCarsActionTime = Time.time;
        InitLines();
    }

    private void InitLines()
    {
        float width = this.RoadManager.RoadWidth;
        int Lines = this.RoadManager.Lines;
        // Example: RoadWidth 20 and 4 lines give lineWidth 5 and offset 2.5. Forward lanes get x
        // 2.5 and 7.5, backward lanes x -2.5 and -7.5. With an odd count, Lines / 2 rounds down
        // and the middle line gets no lane.
        var lineWidth = width / Lines;
        var offset = lineWidth / 2;
        for (int i = 0; i < Lines / 2; i++)
        {
            forwards.AddValue(lineWidth * i + offset, new CarsAndDistance());
        }
        for (int i = 0; i < Lines / 2; i++)
        {
            backwards.AddValue(lineWidth * -i - offset, new CarsAndDistance());
        }
    }

    private void Update()
    {
        // Nothing spawns until a CarCreatedEvent has supplied the player's car.
        if (car != null)
        {
            Spawn(forwards, true, carMinSpeedForward, carMaxSpeedForward, spawnMinDistanceForward, spawnMaxDistanceForward); 
            Spawn(backwards, false, carMinSpeedBackward, carMaxSpeedBackward, spawnMinDistanceBackward, spawnMaxDistanceBackward);
            if (removeCarsTime.IsReset())
            {
                KillOvertakeCars(forwards);
                KillOvertakeCars(backwards);
            }
        }
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is CarCreatedEvent)
            if (car == null)
                car = (gameEvent as CarCreatedEvent).Car;
    }

    public void KillOvertakeCars(Dictionary<float, CarsAndDistance> roadSide)
    {
        foreach (var carRoad in roadSide)
        {
            // A car is killed when it is more than 5 units behind the player in z or more than 1
            // unit below the player. Example: player z 100 and car z 94 give 6. Lanes of both
            // directions are checked the same way.
            var afterCarList = carRoad.Value.Cars.Where(c => (car.transform.position - c.transform.position).z > 5f ||c.transform.position.y < car.transform.position.y-1f).ToList();
            afterCarList.ForEach(x => x.Kill());
            // Killed cars are removed right away, so the list no longer holds them before Destroy
            // completes.
            carRoad.Value.Cars.RemoveAll(x => afterCarList.Any(y => y == x));
        }
    }
    
    private void Spawn(Dictionary<float, CarsAndDistance> roadSide, bool isForward, string minKey, string maxKey, string minDistance, string maxDistance)
    {
        foreach (var carRoad in roadSide)
        {
            if (carRoad.Value.SpawnCarRequred(car))
            {
                // Returning ends the whole road side, not just this lane. Since anySpawned is
                // shared by both sides, SpawnOnlyOnes allows one car in total.
                if (SpawnOnlyOnes && anySpawned)
                    return;
                anySpawned = true;
                var carPrefab = CarPrefabs[Random.Range(0, CarPrefabs.Count)];
                // Set on the prefab before Instantiate so the clone's Awake sees it; it is set
                // again on the clone below.
                carPrefab.GetComponent<TrafficCar>().Isforward = isForward;
                var carOb = Instantiate(carPrefab);
                // The gap used here was drawn after this lane's previous spawn; a lane's first car
                // goes to z 50.
                carOb.transform.position = new Vector3(carRoad.Key, 0, carRoad.Value.GetZSpawnPosition());
                var carScript = carOb.GetComponent<TrafficCar>();
                carScript.EnableLights(IsEnableLightsInCars);
                carScript.Isforward = isForward;
                var speed = GetRandomValue(minKey, maxKey);
                // The same random value is both start and top speed.
                carScript.GetComponent<WheelsPhysics>().StartSpeed = speed;
                carScript.GetComponent<WheelsPhysics>().M_Topspeed = speed;
                carRoad.Value.Add(carScript);
                // Drawn after the car is added, this gap places the lane's next car.
                carRoad.Value.nextSpawnDistance = GetRandomValue(minDistance, maxDistance);
            }
        }
    }

    private float GetRandomValue(string minKey, string maxKey)
    {
        // The setting's value for the current race index is cast to float. Random.Range then draws
        // a float between the two values.
        var min = (float)SettingsHolder.Settings["races"][minKey][raceKey];
        var max = (float)SettingsHolder.Settings["races"][maxKey][raceKey];
        return Random.Range(min, max);
    }
}
