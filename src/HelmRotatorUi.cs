/*
 * Rotates the steering wheel image to the car's helm angle. The first CarCreatedEvent supplies the
 * car and its steering controller, and each frame the image turns about z by the negated
 * AngleHelm.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class HelmRotatorUi : ImageBase, IEventHandler
{
    private GameObject car;
    private CarSteeringController carSteeringController;
    private CarRotator carRotator;

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is CarCreatedEvent && car == null)
        {
            car = (gameEvent as CarCreatedEvent).Car;
            carSteeringController = car.GetComponent<CarSteeringController>();
            carRotator = car.GetComponent<CarRotator>();
        }
    }

    void Update()
    {
        // While the controller is missing or disabled the image keeps its last angle.
        if(carSteeringController != null && carSteeringController.enabled == true)
        {
            Image.transform.rotation = Quaternion.Euler(0, 0, carSteeringController.AngleHelm * -1);
        }
    }
}
