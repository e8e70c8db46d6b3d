/*
 * Plays the race start countdown after a CutSceneFinishedEvent. Three number prefabs spawn one
 * second apart, showing Numbers[0] to Numbers[2]. The start prefab then spawns and
 * StartAnimationFinishedEvent is raised. Start throws when fewer than three sprites are set, since
 * Animate indexes the first three.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class StartRaceAnimationUi : GeneratorUi, IEventHandler
{
    public GameObject PrefabNumbers;
    public GameObject PrefabStart;
    public List<Sprite> Numbers;

    void Start()
    {
        Helper.NullCheck(PrefabNumbers);
        Helper.NullCheck(PrefabStart);
        if(Numbers == null || Numbers.Count < 3)
        {
            throw new Exception("No images");
        }
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is CutSceneFinishedEvent)
        {
            StartCoroutine(Animate());
        }
    }

    IEnumerator Animate()
    {
        // A zero-second wait defers the first spawn to a later frame.
        yield return new WaitForSeconds(0);
        for (int number = 0; number < 3; number++)
        {
            var instance = Spawn(PrefabNumbers);
                instance.GetComponent<Image>().sprite = Numbers[number];
            // Because of this final wait, the start prefab appears one second after the third
            // number.
            yield return new WaitForSeconds(1);
        }

        Spawn(PrefabStart);
        EventSystemCommon.AddEvent(new StartAnimationFinishedEvent());
    }
}
