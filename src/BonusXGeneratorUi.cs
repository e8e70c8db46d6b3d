/*
 * Shows a floating "x<combo>" label for each NearCarMovedEvent whose combo is above 1, lifting
 * each successive label 40 units higher.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BonusXGeneratorUi : GeneratorUi, IEventHandler
{
    public GameObject Prefab;
    float lastY;

    void Start()
    {
        Helper.NullCheck(Prefab);
        lastY = 0;
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is NearCarMovedEvent)
        {
            int combo = (gameEvent as NearCarMovedEvent).Combo;
            if (combo > 1)
            {
                var instance = Spawn(Prefab);
                instance.GetComponent<Text>().text = "x" + combo;
                // Offsets cycle 0, 40, 80, 120, then 0 again, because the reset happens only once
                // lastY has reached 160.
                if(lastY > 120)
                {
                    lastY = 0;
                }
                instance.transform.position += Vector3.up * lastY;
                lastY += 40;
            }
        }
    }
}
