/*
 * Shows its image only while the controller type is SLIDE. It checks PlayerData at Start and
 * follows ControllerSettingsChangedEvent after that.
 */
using UnityEngine;
using System;

public class VisibleImageByControllTypeUi : ImageBase, IEventHandler
{
	void Start()
	{
		VisibleByControll(CommonDataLoader.PlayerData.ControllerType);
	}

	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is ControllerSettingsChangedEvent) {
			VisibleByControll((gameEvent as ControllerSettingsChangedEvent).ControllerType);
		}
	}

	private void VisibleByControll(ControllerType controll)
	{
		if (controll == ControllerType.SLIDE) {
			this.Show();
		}
		else 
		{
			this.Hide();
		}
	}
}
