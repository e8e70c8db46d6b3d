/*
 * Asks the ads service to show a coins ad whenever this UI element is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Assets.Scripts;

public class BankCoinsButtonUi : ServicesProviderCommon, IPointerClickHandler
{

	public void OnPointerClick(PointerEventData eventData)
    {
		if(!UnityAds.ShowAd(AdsType.Coins))
        {
        }
    }
}
