/*
 * Buttons that push a TestEvent into EventSystemCommon, either plain or with ftw set to true.
 */
using UnityEngine;

public class TestUi : ServicesProviderRace
{
    public void Rase()
    {
        EventSystemCommon.AddEvent(new TestEvent());
    }

    public void RaseEnable()
    {
        EventSystemCommon.AddEvent(new TestEvent() { ftw = true });
    }
}
