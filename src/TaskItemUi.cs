/*
 * Refreshes its title from the assigned Task's description every time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskItemUi : ServicesProviderRace
{
    public Text textTitle;
    public TaskBase Task;

    public void OnEnable()
    {
        textTitle.text = Task.GetDescription(this);
    }
}
