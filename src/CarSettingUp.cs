/*
 * Runtime tuning panel for a car. It binds to the first car announced by CarCreatedEvent and
 * caches that car's components. It tracks the active CarRotator, starting with the first enabled
 * one and then following ControllerChanged events. The Add methods are UI callbacks that shift
 * tuning values and assume a car is already bound. Update mirrors the current values into the Text
 * fields while the race is started.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

public class CarSettingUp : ServicesProviderRace, IEventHandler
{
    public Text RestoreText;
    public Text SensivityText;
    public Text LimitAngleText;
    public Text MassCarText;
    public Text SpringerKText;
    public Text LimitSpringText;
    public Text AngleAutopilot;
    public Text DelayAutopilot;

    GameObject car;
    CarControllerMove carControllerMove;
    CarRotator carRotator;
    CarDeclinationPhysics carPhysics;
    CarAxisInitializer carAxisInitializer;
    ControllerSwitcher controllerSwitcher;

    public void EventHandler(IEvent gameEvent)
    {
        // The null check on car ignores every CarCreatedEvent after the first.
        if (gameEvent is CarCreatedEvent && car == null)
        {
            car = (gameEvent as CarCreatedEvent).Car;
            carControllerMove = car.GetComponent<CarControllerMove>();
            // A car may carry several CarRotator components; the first enabled one is taken, or
            // null if none is enabled, in which case Update writes nothing.
            carRotator = car.GetComponents<CarRotator>().FirstOrDefault(x => x.enabled == true);
            carPhysics = car.GetComponent<CarDeclinationPhysics>();
            carAxisInitializer = car.GetComponent<CarAxisInitializer>();
            controllerSwitcher = car.GetComponent<ControllerSwitcher>();
            Helper.NullCheck(controllerSwitcher);
        }

        // Checked separately from the creation branch, so a controller switch updates carRotator
        // in any order relative to car creation.
        if (gameEvent is ControllerChanged)
        {
            carRotator = (gameEvent as ControllerChanged).Controller;
        }
    }

    public void SetControllerType(int index)
    {
    }

    public void AddSpeed(float value)
    {
    }

    public void AddSpeedRestore(float value)
    {
        carRotator.SpeedRestore += value;
    }

    public void AddSensivity(float value)
    {
        carRotator.Sensivity += value;
    }

    public void AddLimitAngle(float value)
    {
        carRotator.LimitAngle += value;
    }

    public void AddMassCar(int value)
    {
        carPhysics.GetComponent<Rigidbody>().mass += value;
    }

    public void AddGasSpringerK(int value)
    {
        // Takes effect on the next UpdatePhysics, because stiffness is recomputed from
        // GasSpringerK on each read.
        carPhysics.GasSpringerK += value;
    }

    public void AddLimitPercentSqueezSpring(float value)
    {
        // Read on each GetAngleBody call. maxAngle was cached in Awake at zero delta, so this
        // limit does not change it.
        carAxisInitializer.MaxPercentSqeezeSpring += value;
    }

    public void AddAngleAutopilot(float value)
    {
        carRotator.AngleAutopilot += value;
    }

    public void AddDelayAutopilot(float value)
    {
        carRotator.DelayAutopilot += value;
        // The upper bound is the value itself, so only negative results change, e.g. 0.1 − 0.3 =
        // −0.2 becomes 0.
        carRotator.DelayAutopilot = Mathf.Clamp(carRotator.DelayAutopilot, 0, carRotator.DelayAutopilot);
    }

    void Update () {
        // UI text is refreshed only while a car is bound, the race is started and a rotator is
        // known.
        if (this.car != null && RaceManager.GameState == GameState.Started
            && this.carRotator != null)
        {
            RestoreText.text = carRotator.SpeedRestore.ToString();
            SensivityText.text = carRotator.Sensivity.ToString();
            LimitAngleText.text = carRotator.LimitAngle.ToString();
            MassCarText.text = carPhysics.GetComponent<Rigidbody>().mass.ToString();
            SpringerKText.text = carPhysics.GasSpringerK.ToString();
            LimitSpringText.text = carAxisInitializer.MaxPercentSqeezeSpring.ToString();
            AngleAutopilot.text = carRotator.AngleAutopilot.ToString();
            DelayAutopilot.text = carRotator.DelayAutopilot.ToString();
        }
    }
}
