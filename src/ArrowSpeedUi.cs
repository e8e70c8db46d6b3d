/*
 * Turns a speedometer needle to match the player car's speed. The first CarCreatedEvent supplies
 * the car and its MoveControllerBase. Each frame, the speed converted by Helper.M_SToKm_H sets the
 * needle's z rotation.
 */
using UnityEngine;
using System;

public class ArrowSpeedUi : MonoBehaviour, IEventHandler
{
	private Transform car;
	private MoveControllerBase moveController;
    private RectTransform rectTransform;

	// Use this for initialization
	void Start()
	{
        rectTransform = GetComponent<RectTransform>();
	}
	
	public  void EventHandler(IEvent gameEvent)
	{
        // Only the first created car is tracked; later CarCreatedEvents are ignored once car is
        // set.
        if (gameEvent is CarCreatedEvent && car == null)
        {
            car = (gameEvent as CarCreatedEvent).Car.transform;
            moveController = car.GetComponent<MoveControllerBase>();
        }
    }
	
	// Update is called once per frame
    void Update()
    {
		if (car != null) {
			var currentSpeed = Helper.M_SToKm_H(moveController.SpeedCurrent);
            // Speed maps from 90 degrees at 0 to -90 at 400, so 200 points straight up. Mathf.Lerp
            // clamps, so anything above 400 stays at -90. LerpAngle then mixes in the current
            // angle with weight Time.deltaTime.
            rectTransform.rotation = Quaternion.Euler(0,
													  0,
													  Mathf.LerpAngle(Mathf.Lerp(90, -90, currentSpeed/400), rectTransform.eulerAngles.z, Time.deltaTime));
			
        }
    }
}
