/*
 * Sets its title to the given task's description, passing itself to GetDescription.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskCompleatedUi : ServicesProviderRace
{
    public Text textTitle;

    public void Init(TaskBase Task)
    {
        textTitle.text = Task.GetDescription(this);
    }
}
