/*
 * Shows the ad of type AdsType when clicked, and raises BonusesPanelOpenedEvent each time the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GetBonus : ServicesProviderCommon, IPointerClickHandler
{
    public AdsType AdsType;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while the Button on this object is disabled.
        if(!GetComponent<Button>().enabled)
        {
            return;
        }
        if (!UnityAds.ShowAd(AdsType)) {
		}
	  
    }

    void OnEnable()
    {
		EventSystemCommon.AddEvent(new BonusesPanelOpenedEvent());   
    }
}
