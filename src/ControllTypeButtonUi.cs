/*
 * One of a set of buttons that each stand for a ControllerType. Clicking stores this button's type
 * in PlayerData. Each button enables its SelectedImage only when its own type is current, checked
 * on enable from PlayerData and afterwards on each ControllerSettingsChangedEvent.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ControllTypeButtonUi : ButtonBase, IPointerClickHandler, IEventHandler
{
    public Image SelectedImage;
	public ControllerType ControllerType;

    void Awake()
    {
        Helper.NullCheck(SelectedImage);
    }

    void OnEnable()
    {
		HowerImage(CommonDataLoader.PlayerData.ControllerType);
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
		// The highlight is not set here; it changes only in the event handler.
		CommonDataLoader.PlayerData.SetControllType(this.ControllerType);
    }

    public void EventHandler(IEvent gameEvent)
    {
		if(gameEvent is ControllerSettingsChangedEvent)
        {
			ControllerType control = (gameEvent as ControllerSettingsChangedEvent).ControllerType;
			HowerImage(control);
        }
    }

	private  void HowerImage(ControllerType controllerType)
	{
        if (controllerType == this.ControllerType) {
			SelectedImage.enabled = true;
		}
		else 
		{
			SelectedImage.enabled = false;
		}
	}
}
