/*
 * Every frame, shows this object's IVisible when RaceManager.PlayerState equals IsVisibleState and
 * hides it otherwise.
 */
using UnityEngine;

public class VisibleByPlayerStateUi : ServicesProviderRace
{
    public PlayerState IsVisibleState;
    private IVisible UiElement;

    void Start()
    {
        // An IVisible must be present on this object, since Update calls it without a null check.
        UiElement = GetComponent<IVisible>();
    }

    void Update()
    {
        if (IsVisibleState == RaceManager.PlayerState)
        {
            UiElement.Show();
        }
        else
        {
            UiElement.Hide();
        }
    }
}
