/*
 * Shows the race's remaining time as m:ss, clamped to 0:00 when it is negative.
 */
using UnityEngine;
using System;

public class TimeLeftUi : TextBaseRace
{
    private TimeSpan lastValue;

    void Update()
    {
        var timeLeft = RaceManager.GetTimeLeft();

        // lastValue updates only while playing, so the display freezes at its last value once the
        // player stops playing. Example: 75 seconds left shows "1:15".
        if (RaceManager.PlayerState == PlayerState.Play)
        {
            this.lastValue = timeLeft;
        }

        if (lastValue.TotalSeconds >= 0)
        {
            Text.text = string.Format("{0}:{1:00}", lastValue.Minutes, lastValue.Seconds);
        }
        else
        {
            Text.text = string.Format("{0}:{1:00}", 0, 0);
        }
    }
}
