/*
 * Spawns the assigned prefab each time an AdsIsNoReadyEvent is raised.
 */
using UnityEngine;
using System;

public class NoInternetGenerator : GeneratorUi, IEventHandler
{
    public GameObject Prefab;

    void Start()
    {
        Helper.NullCheck(Prefab);
    }

    public void EventHandler(IEvent gameEvent)
    {
		if(gameEvent is AdsIsNoReadyEvent) {
			Spawn(Prefab);
        }
    }
}
