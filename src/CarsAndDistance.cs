/*
 * Holds one traffic lane's cars and the gap before its next car, and answers whether a car must be
 * spawned and at which z.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class CarsAndDistance
{
    public List<TrafficCar> Cars;
    public float nextSpawnDistance;
    public CarsAndDistance()
    {
        Cars = new List<TrafficCar>();
        nextSpawnDistance = 0;
    }

    public void Add(TrafficCar car)
    {
        if (Cars == null)
            Cars = new List<TrafficCar>();
        Cars.Add(car);
    }

    public bool SpawnCarRequred(GameObject carPlayer)
    {
        // Destroyed cars compare equal to null in Unity, so killed cars leave the list here.
        Cars.RemoveAll(x => x == null);
        var carLast= Cars.OrderBy(x => x.transform.position.z).LastOrDefault();
        if (carLast == null)
            return true;
        // A spawn is needed while the farthest car is less than 200 units ahead of the player
        // along z.
        if (carLast.transform.position.z - carPlayer.transform.position.z < 200)
            return true;
        return false;
    }

    public float GetZSpawnPosition()
    {
        var carTransformLast = Cars.OrderBy(x => x.transform.position.z).LastOrDefault();
        // An empty lane starts at z 50; otherwise the next car goes nextSpawnDistance past the
        // farthest one.
        if (carTransformLast == null)
            return 50;
        return carTransformLast.transform.position.z + nextSpawnDistance;
    }
}
