/*
 * Switches a bonus button's images on whether BonusesAds reports the GetBonus's AdsType as held.
 * It checks at Start and on each BunusChangedEvent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LightBonusButonUi : ServicesProviderGarage, IEventHandler
{
    public GetBonus GetBonus;
	public Image SelectedImage;
	public Image InactiveImage;
    public Image TogglImage;

	void Start()
	{
		Helper.NullCheck(SelectedImage);
		Helper.NullCheck(InactiveImage);
		Helper.NullCheck(TogglImage);
		RefreshLighted();
	}

	public void EventHandler(IEvent gameEvent)
	{
        if (gameEvent is BunusChangedEvent) 
        {
            RefreshLighted();
        }
	}

	private  void RefreshLighted()
	{
        // Falls back to the GetBonus on this object when the field is unset.
        if (GetBonus == null) {
            GetBonus = GetComponent<GetBonus>();
        }

        // With the bonus held, the three images show and the GetBonus object's own image hides.
        // Otherwise only SelectedImage is turned off and the rest keep their state.
        if (BonusesAds.IsHasBonus(GetBonus.AdsType)) {
            SelectedImage.enabled = true;
            InactiveImage.enabled = true;
            TogglImage.enabled = true;
            GetBonus.GetComponent<Image>().enabled = false;
        }
        else 
        {
            SelectedImage.enabled = false;
        }
	}
}
