/*
 * Shows the one-based level number, so a RaceIdex of 0 reads "level: 1".
 */
using UnityEngine;

public class LevelUi : TextBaseRace
{
    void Start()
    {
        Text.text = "level: " + (RaceManager.RaceIdex + 1).ToString();
    }
}
