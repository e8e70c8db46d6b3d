/*
 * Opens the coin offer panel whenever a NoEnoughCoinsEvent is raised, for example by
 * BuyColorButton.
 */
using UnityEngine;

public class CoinsSuggestUi : ServicesProviderCommon, IEventHandler
{
	public GameObject Panel;

	void Start()
	{
		Helper.NullCheck(Panel);
	}

	public  void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is NoEnoughCoinsEvent) {
			Panel.SetActive(true);
		}
	}
}
