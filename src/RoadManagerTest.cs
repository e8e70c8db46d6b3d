/*
 * Test harness that keeps Count tiles of the prefab at indexTileSpawn chained end to end from the
 * origin. It adds or removes one tile per frame and passes its own transform to the tiles as the
 * car.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoadManagerTest : MonoBehaviour
{
    public int Count;
    public int indexTileSpawn;

    public List<GameObject> Tiles;

    Transform car;
    private List<RoadTile> activeTiles = new List<RoadTile>();
    
    private void Awake()
    {
        car = transform;
    }
    
    public void Text_Changed(string count)
    {
        int value;
        if (int.TryParse(count, out value))
            Count = value;
    }
    
    public void IndexChanged(string prefabIndex)
    {
        int value;
        // The range check keeps text input from choosing a tile index outside Tiles.
        if (int.TryParse(prefabIndex, out value) && value >= 0 && value < Tiles.Count)
            indexTileSpawn = value;
    }
    
    private void Update()
    {
        if (activeTiles.Count < Count)
        {
            activeTiles.Add(SpawnTile(indexTileSpawn));
        }
        else if (activeTiles.Count > Count)
        {
            // Only the most recently added tile is removed, so the chain stays unbroken.
            activeTiles.Last().Destroy();
            activeTiles.Remove(activeTiles.Last());
        }
    }

    private RoadTile SpawnTile(int indexTile)
    {
        // Each new tile starts where the last one ends; the first starts at the origin.
        Vector3 position = activeTiles.Any() ? activeTiles.Last().GetEndPosition() : Vector3.zero;
        var tileOb = Instantiate(Tiles[indexTile]);
        var tile = tileOb.GetComponent<RoadTile>();
        tile.Init(position, car);
        return tile;
    }
}
