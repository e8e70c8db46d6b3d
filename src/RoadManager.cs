/*
 * Lays road tiles ahead of the player's car once the first CarCreatedEvent arrives. The first
 * random tile starts at the origin. Each later one is attached at the previous tile's end whenever
 * the car is within SpawnDistance of that end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RoadManager : MonoBehaviour, IEventHandler
{
    public int Lines = 4;
    public float RoadWidth;
    public float SpawnDistance = 4000;
    public List<GameObject> Tiles;

    private Transform car;
    private RoadTile lastTile;
    private int tileCounter = 0;


    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is CarCreatedEvent)
            if (car == null)
            {
                car = (gameEvent as CarCreatedEvent).Car.transform;
                StartManager();
            }
    }

    private void StartManager()
    {
        if (Tiles.Any() == false)
            throw new Exception("no road tiles");
        lastTile = SpawnRandomTile(Vector3.zero);
    }

    private void Update()
    {
        if (car != null)
            if (lastTile.GetDistanceToEnd(car.position) < SpawnDistance)
            {
                tileCounter++;
                lastTile = SpawnRandomTile(lastTile.GetEndPosition());
                // The counter reaches 2 on the second tile spawned here, so every tile from the
                // third onward, counting the start tile, is flagged.
                if (tileCounter > 1)
                    lastTile.GetComponent<RoadTile>().IsStartedHide = true;
            }
    }

    private RoadTile SpawnRandomTile(Vector3 endRoadPosition)
    {
        Tiles.Shuffle();
        var tileOb = Instantiate(Tiles.First());
        var tile = tileOb.GetComponent<RoadTile>();
        tile.Init(endRoadPosition, car);
        return tile;
    }
}
