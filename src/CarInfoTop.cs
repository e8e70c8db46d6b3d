/*
 * Updates the top bar with the loaded car's name and the UiSprite from the CarInfo on the event's
 * prefab whenever a CarLoadedEvent arrives.
 */
using System;
using UnityEngine;

public class CarInfoTop : MonoBehaviour, IEventHandler
{
    public UnityEngine.UI.Image Icon;
    public UnityEngine.UI.Text Name;

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is CarLoadedEvent)
        {
            var carEvent = gameEvent as CarLoadedEvent;
            Name.text = carEvent.Name;
            // The event's prefab needs a CarInfo component for this lookup.
            Icon.sprite = carEvent.Prefab.GetComponent<CarInfo>().UiSprite;
        }
    }

    // Use this for initialization
    void Start()
    {
        Helper.NullCheck(Icon);
        Helper.NullCheck(Name);
    }
}
