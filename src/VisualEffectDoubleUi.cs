/*
 * Double-coins button visual. When DoubleCoinsAdsEvent arrives it disables the inherited Button
 * and Image and the Money icon, then enables the Inactive and Toggl images in their place.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisualEffectDoubleUi : ButtonBaseRace, IEventHandler
{
    public Image Inactive;
    public Image Money;
    public Image Toggl;

    /// <summary>
    /// All three images must be assigned, because the event handler uses them without checks.
    /// </summary>
    void Start()
    {
        Helper.NullCheck(Inactive);
        Helper.NullCheck(Money);
        Helper.NullCheck(Toggl);
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is DoubleCoinsAdsEvent)
        {
            Button.enabled = false;
            Image.enabled = false;
            Money.enabled = false;

            Inactive.enabled = true;
            Toggl.enabled = true;
        }
    }
}
