/*
 * Displays the first created car's speed as text, converted by Helper.M_SToKm_H and rounded up.
 */
using UnityEngine;
using System;

public class SpeedTextUi : TextBaseRace, IEventHandler
{
    private Transform car;
	private MoveControllerBase moveController;
    
	public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is CarCreatedEvent && car == null)
        {
            car = (gameEvent as CarCreatedEvent).Car.transform;
            moveController = car.GetComponent<MoveControllerBase>();
        }
    }
    
    void Update()
    {
		if (car != null) {

			// The raw speed is floored before conversion and the result rounded up, so 10.9 is
			// converted as 10.
			Text.text = Mathf.Ceil(Helper.M_SToKm_H(Mathf.FloorToInt(moveController.SpeedCurrent))).ToString();
        }
    }
}
