/*
 * Displays the player's coin count, reading PlayerData on enable and then following
 * CoinsChangedEvent.
 */
using UnityEngine;
using System;

public class CoinsUi : TextBase, IEventHandler
{
     /// <summary>
     /// Re-reads on each enable, so the text is current when the object reappears.
     /// </summary>
     void OnEnable()
    {
        Text.text = CommonDataLoader.PlayerData.Coins.ToString();
    }

	public  void EventHandler(IEvent gameEvent)
	{
		if(gameEvent is CoinsChangedEvent)
		{
			Text.text = (gameEvent as CoinsChangedEvent).Current.ToString();
		}
	}
}
