/*
 * Spawns the assigned prefab once for every MoedOnBackwardEvent received through its event
 * handler.
 */
using UnityEngine;
using System;

public class OppositSiteGenerator : GeneratorUi, IEventHandler
{
    public GameObject Prefab;

    void Start()
    {
        Helper.NullCheck(Prefab);
    }

    public void EventHandler(IEvent gameEvent)
    {
        if(gameEvent is MoedOnBackwardEvent)
        {
            Spawn(Prefab);
        }
    }
}
