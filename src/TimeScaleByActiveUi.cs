/*
 * Nearly freezes game time while this object is enabled. On disable it restores normal speed only
 * if the race is still in play.
 */
using UnityEngine;

public class TimeScaleByActiveUi : ServicesProviderRace
{
    void OnEnable()
    {
        Time.timeScale = 0.00001f;
    }

    void OnDisable()
    {
        if (RaceManager.PlayerState == PlayerState.Play)
        {
            Time.timeScale = 1;
        }
    }
}
