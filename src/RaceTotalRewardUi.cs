/*
 * Shows the total coin reward. On enable it is the base race reward plus both distance combos if
 * the player won, otherwise 0. DoubleCoinsAdsEvent replaces it with ComboRewardRace plus the
 * doubled base plus the same combos.
 */
using UnityEngine;

public class RaceTotalRewardUi : TextBaseRace, IEventHandler
{
    void OnEnable()
    {
        var totalValue = 0f;

        if (RaceManager.PlayerState == PlayerState.Win)
        {
            totalValue = (int)((float)SettingsHolder.Settings["races"]["Reward"][(CommonDataLoader.PlayerData.RaceIndex - 1).ToString()]);

            totalValue += GetInsteadDistance();
        }

        Text.text = totalValue.ToString();
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is DoubleCoinsAdsEvent)
        {
            int value = (int)((float)SettingsHolder.Settings["races"]["Reward"][(CommonDataLoader.PlayerData.RaceIndex - 1).ToString()]);
            // Example: base 100, ComboRewardRace 5, near-car 20, backward 10 gives 5 + 200 + 30 =
            // 235, where enable showed 130.
            Text.text = (ComboService.ComboRewardRace + (value * 2f) + GetInsteadDistance()).ToString();
        }
    }

    /// <summary>
    /// Sum of ComboRewardRaceNearCar and ComboRewardRaceBackward.
    /// </summary>
    private float GetInsteadDistance()
    {
        return ComboService.ComboRewardRaceNearCar + ComboService.ComboRewardRaceBackward;
    }
}
