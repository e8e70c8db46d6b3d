/*
 * Persisted player state, serialized as JSON by CommonDataLoader: coins, owned cars with their
 * bought color keys, the selected color per car, the current car, race index, controller type and
 * task data. The setters for coins and controller type fire callbacks that the loader attaches
 * after each load.
 */
using System;
using System.Collections.Generic;

public class PlayerData
{
    public int Coins { get; set; }
    public Dictionary<string, List<string>> BoughtCars { get; set; }
    public Dictionary<string, string> CarColors { get; set; }
    public string CurrentCar { get; set; }
    public int RaceIndex { get; set; }
    public ControllerType ControllerType { get; set; }

    /// <summary>
    /// Left out of the saved JSON, so it must be reattached after deserializing.
    /// </summary>
    [NonSerialized]
    public Action<int> CoinsChanged;
    [NonSerialized]
    public Action<ControllerType> ControllTypeChanged;

    public void SetControllType(ControllerType controllerType) {
        this.ControllerType = controllerType;
        // Invoked without a null check, so it throws if called before the loader attaches the
        // callback.
        ControllTypeChanged.Invoke(controllerType);
    }

    public string GetCarColorKey(string carName)
    {
        // Throws KeyNotFoundException for a car that has no color entry; LoadCars adds one for
        // every car it loads.
        return CarColors[carName];
    }

	public void SetCarColorKey(string carName, string colorKey)
    {
        CarColors[carName] = colorKey;
    }

    public TasksData TasksData { get; set; }

    public void SetCoins(int value)
    {
        Coins = value;
        // Passes the new total, not the change; IncrementCoins(5) from 10 sends 15.
        CoinsChanged.Invoke(value);
    }

    public void IncrementCoins(int increment)
    {
        SetCoins(Coins + increment);
    }

    public virtual bool ShouldSerializeEnvelope()
    {
        return true;
    }
}
