/*
 * Buys the colour held by the attached UIItem for the car currently shown by CarSelector when
 * pressed. A purchase deducts the cost, records the colour under the car in BoughtCars, selects it
 * for the car, hides the colour info animator, saves and raises ColorBoughtEvent. SetUiItem must
 * have been called before a press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuyColorButton : ServicesProviderCommon, IPointerDownHandler 
{
	private UIItem uiItem;
	private CarSelector carSelector;

	void Start()
	{
		carSelector = FindObjectOfType<CarSelector>();
		Helper.NullCheck(carSelector);
	}

	public void SetUiItem(UIItem uiItem)
	{
		this.uiItem = uiItem;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
        // The && short-circuits, so the BoughtCars lookup runs only when IsCarBought returns true.
        var isColorBought = carSelector.IsCarBought(VisibleInstanceCar.GetComponent<CarInfo>().Name) && CommonDataLoader.PlayerData.BoughtCars[VisibleInstanceCar.GetComponent<CarInfo>().Name].Contains(uiItem.ColorKey);
        int cost = uiItem.GetCost();
        var carName = VisibleInstanceCar.GetComponent<CarInfo>().Name;
		// A colour already bought, or a car not bought, also lands in the else branch and raises the
		// not enough coins event.
		if (!isColorBought && carSelector.IsCarBought(carName) && CommonDataLoader.PlayerData.Coins >= cost) {
			// The cost is passed negated, so 500 coins and a cost of 300 leave 200.
			CommonDataLoader.PlayerData.IncrementCoins(-cost);
            CommonDataLoader.PlayerData.BoughtCars[carName].Add(uiItem.ColorKey);
            CommonDataLoader.PlayerData.SetCarColorKey(VisibleInstanceCar.GetComponent<CarInfo>().Name, uiItem.ColorKey);
			carSelector.ColourInfoAnimator.SetBool("isHidden", true);
			// Saving comes after the coins, the bought colour and the selected colour have all
			// been changed, so one save covers all three.
			CommonDataLoader.SavePlayerPrefs();
			EventSystemCommon.AddEvent(new ColorBoughtEvent(){ColorKey = uiItem.ColorKey});
		}
		else 
		{
			EventSystemCommon.AddEvent(new NoEnoughCoinsEvent());
		}
	}

    private GameObject VisibleInstanceCar {
        get {
            return carSelector.VisibleInstanceCar;
        }
    }
}
