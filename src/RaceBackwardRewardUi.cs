/*
 * On each enable, shows ComboService.ComboRewardRaceBackward if the player won, otherwise "0".
 */
using UnityEngine;

public class RaceBackwardRewardUi : TextBaseRace
{
    void OnEnable()
    {
        if (RaceManager.PlayerState == PlayerState.Win)
        {
            Text.text = ComboService.ComboRewardRaceBackward.ToString();
        }
        else
        {
            Text.text = "0";
        }
    }
}
