/*
 * Mirrors the player car's CarCollideHandler.Health on the slider every frame once a car has been
 * created.
 */
using UnityEngine;
using System;

public class HealthSliderUi : SliderBase, IEventHandler
{
	CarCollideHandler carCollideHandler;
	public void EventHandler(IEvent gameEvent)
	{
		// Unlike the speed widgets, each CarCreatedEvent replaces the tracked car.
		if(gameEvent is CarCreatedEvent)
		{
			var car = (gameEvent as CarCreatedEvent).Car;
		    carCollideHandler = car.GetComponent<CarCollideHandler>();
		}
    }
	
	void Update()
	{
		if(carCollideHandler != null)
		{
			Slider.value = carCollideHandler.Health;
		}
	}
}
