/*
 * Opens the game over menu when time runs out, the player wins, or the continue-after-crash ad
 * result is not Finished.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

public class VisibleGameoverUI : MonoBehaviour, IEventHandler
{
	public GameObject GameoverMenu;

    // Use this for initialization
    void Start()
    {
        Helper.NullCheck(GameoverMenu);
    }

    public void EventHandler(IEvent gameEvent)
    {
		if(gameEvent is TimeIsOutEvent || gameEvent is PlayerWinEvent)
        {
            GameoverMenu.SetActive(true);
        }

		if (gameEvent is ContinueRaceAfterCrashAdsResultEvent) {
			ShowResult result = (gameEvent as ContinueRaceAfterCrashAdsResultEvent).Result; 
			// Skipped and Failed results both open the menu; only Finished leaves it closed.
			if (result !=  ShowResult.Finished) {
                GameoverMenu.SetActive(true);
            }
		}
    }
}
