/*
 * Keeps enabled only the controller whose type matches the player's saved choice. It rechecks on a
 * settings change or on continuing after a crash, and disables on death or a win. Init must run
 * from the subclass so the controller gets events.
 */
using System;
using UnityEngine.UI;

public class ControllerSwitcher : CarRotator, IEventHandler
{
    private ControllerType SelectedController
    {
        get
        {
            // Read on every check, so a changed setting takes effect at the next TryEnable.
            return CommonDataLoader.PlayerData.ControllerType;
        }
    }

    protected void Init()
    {
        EventSystemCommon.Registrate(this);
        TryEnable();
    }
    
    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is ControllerSettingsChangedEvent)
            TryEnable();
        if (gameEvent is ContinueRaceAfterCrashAdsResultEvent)
            TryEnable();
        if (gameEvent is CarIsDeadEvent || gameEvent is PlayerWinEvent)
            DisableControll();
    }

    private void TryEnable()
    {
        if (SelectedController == GetMyType())
        {
            enabled = true;
            EventSystemCommon.AddEvent(new ControllerChanged(){Controller = this});
        }
        else
        {
            enabled = false;
        }
    }

    private void DisableControll()
    {
        enabled = false;
    }
    
    protected virtual ControllerType GetMyType()
    {
        // Every controller type must override this, or Init throws.
        throw new Exception("no overrided");
    }
    
}
