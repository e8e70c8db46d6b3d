/*
 * Spawns the prefab once for every NearCarMovedEvent, whatever its combo; BonusXGeneratorUi needs
 * a combo above 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NearGeneratorUi : GeneratorUi, IEventHandler
{
    public GameObject Prefab;

    void Start()
    {
        Helper.NullCheck(Prefab);
    }

    public void EventHandler(IEvent gameEvent)
	{
        if (gameEvent is NearCarMovedEvent) 
        {
            Spawn(Prefab);
        }
    }
}
