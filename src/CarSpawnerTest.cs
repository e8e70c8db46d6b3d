/*
 * Test harness that keeps the number of spawned cars equal to Count, which can be typed into a
 * text field. Each frame it adds or destroys at most one car, so going from 0 to 3 takes three
 * frames. New cars use the prefab at PrefabIndex, are lined up along z and get zero engine power.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class CarSpawnerTest : MonoBehaviour
{
    public int Count;
    public int PrefabIndex;
    public float SpawnDistance = 15;
    public bool SpawnOnlyOnes = false;
    public List<GameObject> CarPrefabs;
    private bool anySpawned = false;
    float _killOvertakeCarsActionTime = 0;
    private Timer removeCarsTime;
    private Dictionary<float, CarsAndDistance> forwards = new Dictionary<float, CarsAndDistance>();
    private Dictionary<float, CarsAndDistance> backwards = new Dictionary<float, CarsAndDistance>();
    private List<TrafficCar> carsActive = new List<TrafficCar>();
    public GameObject car { get { return gameObject; } }

    private void Awake()
    {
        removeCarsTime = new Timer(4);
        _killOvertakeCarsActionTime = Time.time;

        InitLines();
    }

    private void InitLines()
    {
        int width = 5;
        int Lines = 4;
        var lineWidth = width / Lines;
        var offset = lineWidth / 2f;
        for (int i = 0; i < Lines / 2; i++)
        {
            forwards.AddValue(lineWidth * i + offset, new CarsAndDistance());
        }
        for (int i = 0; i < Lines / 2; i++)
        {
            backwards.AddValue(lineWidth * -i - offset, new CarsAndDistance());
        }
    }
    
    public void CountChanged(string count)
    {
        // Bound to a text field; text that is not a number leaves the count as it is.
        int value;
        if (int.TryParse(count, out value))
            Count = value;
    }
    
    public void IndexChanged(string prefabIndex)
    {
        int value;
        // The range check keeps text input from setting an index outside CarPrefabs.
        if (int.TryParse(prefabIndex, out value) && value >= 0 && value < CarPrefabs.Count)
            PrefabIndex = value;
    }

    private void Update()
    {
        if (carsActive.Count < Count)
        {
            carsActive.Add(Spawn());
        }
        else if (carsActive.Count > Count)
        {
            // The newest car is the one removed, and the frame changes nothing else.
            Destroy(carsActive.Last().gameObject);
            carsActive.Remove(carsActive.Last());
        }
    }
    
    private TrafficCar Spawn()
    {
        // The first car goes to z 10. Each later one goes 20 units past the last car's current
        // position, for example 10, 30, 50.
        Vector3 position =
            carsActive.Any() ? carsActive.Last().transform.position + Vector3.forward * 20 : (Vector3.zero + Vector3.forward * 10);

        anySpawned = true;
        var carPrefab = CarPrefabs[PrefabIndex];
        // The flag is set on the prefab itself before Instantiate, so the clone's Awake reads it
        // as the clone is created.
        carPrefab.GetComponent<TrafficCar>().Isforward = true;
        var carOb = Instantiate(carPrefab);
        carOb.transform.position = position;
        var carScript = carOb.GetComponent<TrafficCar>();
        // With EnginePower 0, TrafficCar.FixedUpdate passes 0 to WheelsPhysics.Move.
        carScript.EnginePower = 0;
        carScript.GetComponent<WheelsPhysics>().StartSpeed = 0;
        carScript.GetComponent<WheelsPhysics>().M_Topspeed = 100;
        return carScript;
    }
}
