/*
 * Animates the wheel meshes to match the car's motion. Start works out a circumference for each of
 * the four wheels from its renderer bounds. Each frame, Update spins every wheel about its local x
 * axis at a rate set by car speed over that circumference. It then turns the two front wheels to
 * the rotator's last angle. The rotator is replaced whenever a ControllerChanged event arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(CarAxisInitializer), typeof(CarControllerMove), typeof(CarRotator))]
public class CarVisualRotateWheelsControllers : ServicesProviderRace, IEventHandler
{
    float speedCar { get { return carControllerMove.SpeedCurrent; } }
    CarAxisInitializer carAxisInitializer;
    CarControllerMove carControllerMove;
    CarRotator carRotator;
    /// <summary>
    /// Add throws on a duplicate key, so assigning the same MeshFilter to two wheel slots makes
    /// Start throw.
    /// </summary>
    Dictionary<MeshFilter, float> circumferenceByWheel = new Dictionary<MeshFilter, float>();

    private void Awake()
    {
        EventSystemCommon.Registrate(this);
    }

    void Start () {
        carAxisInitializer = GetComponent<CarAxisInitializer>();
        carControllerMove = GetComponent<CarControllerMove>();
        carRotator = GetComponent<CarRotator>();

        this.CalculateCircumferences(carAxisInitializer.WheelFL);
        this.CalculateCircumferences(carAxisInitializer.WheelFR);
        this.CalculateCircumferences(carAxisInitializer.WheelRL);
        this.CalculateCircumferences(carAxisInitializer.WheelRR);
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is ControllerChanged)
        {
            carRotator = (gameEvent as ControllerChanged).Controller;
        }
    }

    void CalculateCircumferences(MeshFilter wheel)
    {
        // Half the mesh height, as CarAxisInitializer.WheelRadius.
        var radius = wheel.GetComponent<MeshRenderer>().bounds.extents.y;
        // For example, a radius of 0.35 gives about 2.2 m.
        var circumference = 2 * Mathf.PI * radius;

        circumferenceByWheel.Add(wheel, circumference);
    }

	void Update () {
        foreach (var keyValue in circumferenceByWheel)
        {
            var wheel = keyValue.Key;
            var circumference = keyValue.Value;

            // Revolutions per second, e.g. 22 m/s / 2.2 m = 10, which is 3600° per second or 72°
            // in a 0.02 s frame.
            var speedCycles = speedCar / circumference;
            wheel.gameObject.transform.Rotate(speedCycles * 360 * Time.deltaTime, 0f, 0f);
        }

        // Steering runs after the spin, so the x angle it reads back already includes this frame's
        // roll.
        RotateWheel(carAxisInitializer.WheelFL);
        RotateWheel(carAxisInitializer.WheelFR);
    }

    private void RotateWheel(MeshFilter wheel)
    {
        // Steering angle is limited to ±30 degrees.
        var limitAngle = Mathf.Clamp(carRotator.AngleLast, -30f, 30f);
        // Keeps x and z and sets yaw to the clamped angle minus the current z, e.g. AngleLast 45
        // clamps to 30, giving a yaw of 30 when z is 0.
        wheel.transform.localEulerAngles = new Vector3(wheel.transform.localEulerAngles.x, limitAngle - wheel.transform.localEulerAngles.z, wheel.transform.localEulerAngles.z);
    }
}
