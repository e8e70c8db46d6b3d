/*
 * Shows the race's base coin reward on enable (0 unless the player won) and doubles it on
 * DoubleCoinsAdsEvent.
 */
using UnityEngine;

public class RaceRewardUi : TextBaseRace, IEventHandler
{
    void OnEnable()
    {
        if (RaceManager.PlayerState == PlayerState.Win)
        {
            // The reward table is keyed by the zero-based race number as a string: RaceIndex 1
            // reads key "0". The float is truncated, so 12.7 shows as 12.
            var value = (int)((float)SettingsHolder.Settings["races"]["Reward"][(CommonDataLoader.PlayerData.RaceIndex - 1).ToString()]);
            Text.text = value.ToString();
        }
        else
        {
            Text.text = "0";
        }
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is DoubleCoinsAdsEvent)
        {
            var value = (int)((float)SettingsHolder.Settings["races"]["Reward"][(CommonDataLoader.PlayerData.RaceIndex - 1).ToString()]);
            // The doubled value comes from the table again, not from the text: 12 becomes "24".
            Text.text = (value * 2f).ToString();
        }
    }
}
