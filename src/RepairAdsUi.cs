/*
 * Offers the continue-after-crash ad. A CarIsDeadEvent starts a Timer created with 3; when it
 * expires, Update nearly stops time and opens the panel. An ad result event closes the panel. If
 * UnityAds.ShowAd returns false, ShowAds swaps the panel for the end race panel.
 */
using UnityEngine;

public class RepairAdsUi : ServicesProviderCommon, IEventHandler
{
    public GameObject EndRacePanel;
    public GameObject PanelObject;
    private Timer delayTimer;

    void Start()
    {
        Helper.NullCheck(PanelObject);
        Helper.NullCheck(EndRacePanel);
    }

    public void EventHandler(IEvent gameEvent)
    {
        if(gameEvent is CarIsDeadEvent)
        {
            delayTimer = new Timer(3);
        }

        if (gameEvent is ContinueRaceAfterCrashAdsResultEvent)
        {
            PanelObject.SetActive(false);
        }
    }

    void Update()
    {
        if(delayTimer != null && delayTimer.IsExpired())
        {
            Time.timeScale = 0.00001f;
            // Clearing delayTimer makes the panel open only once per CarIsDeadEvent.
            delayTimer = null;
            PanelObject.SetActive(true);
        }
    }

    public void ShowAds()
    {
		if (!UnityAds.ShowAd(AdsType.ContinueRaceAfterCrash)) {
			PanelObject.SetActive(false);
            EndRacePanel.SetActive(true);
		}
    }
}
