/*
 * Fills the car details panel from the "cars" settings tables for a car name. It then switches the
 * buy button between inactive and shown depending on whether the player owns the car.
 * ShowCarParameters is public and is also run for each BoughtСarEvent with the event's car name.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CarInfoPanel : ServicesProviderCommon, IEventHandler
{
    public GameObject ButtonBuyObject;
    public Image ButtonInactiveImage;
    public Text SpeedText;
    public Text PowerText;
    public Text RankText;
    public Text ClassText;
    public Text BonusText;
    public Text CostText;
    public Text CarNameText;

    // Use this for initialization
    void Start ()
    {
        Helper.NullCheck(ButtonInactiveImage);
        Helper.NullCheck(SpeedText);
        Helper.NullCheck(PowerText);
        Helper.NullCheck(RankText);
        Helper.NullCheck(ClassText);
        Helper.NullCheck(BonusText);
        Helper.NullCheck(CostText);
        Helper.NullCheck(CarNameText);
        Helper.NullCheck(ButtonBuyObject);
    }

	public void ShowCarParameters(string carName)
    {
        SpeedText.text = SettingsHolder.Settings["cars"]["speed"][carName].ToString();
		// Power is shown as one minus the side damage value, so a damageSide of 0.3 displays 0.7.
		PowerText.text = (1.0f - (float)SettingsHolder.Settings["cars"]["damageSide"][carName]).ToString();
        CostText.text = SettingsHolder.Settings["cars"]["cost"][carName].ToString();
        RankText.text = SettingsHolder.Settings["cars"]["rank"][carName].ToString();
        ClassText.text = SettingsHolder.Settings["cars"]["class"][carName].ToString();
        CarNameText.text = carName;

        var button = ButtonBuyObject.GetComponent<ButtonBase>();
        // Ownership is decided by key presence in BoughtCars, whatever colours are stored under
        // it.
        if (CommonDataLoader.PlayerData.BoughtCars.ContainsKey(carName))
        {
            // The inactive image is enabled alongside the button's inactive state and disabled
            // again in the else branch.
            button.Innactive();
            ButtonInactiveImage.enabled = true;
        }
        else 
        {
            button.Show();
            ButtonInactiveImage.enabled = false;
        }
    }

    public void EventHandler(IEvent gameEvent)
    {
        if(gameEvent is BoughtСarEvent)
        {
			ShowCarParameters((gameEvent as BoughtСarEvent).Name);
        }
    }
}
