/*
 * Spawns the task prefab for each TaskRemovedEvent and hands it the removed task to describe.
 */
using UnityEngine;

public class GeneratorTaskUi : GeneratorUi, IEventHandler
{
    public GameObject Prefab;

    void Start()
    {
        Helper.NullCheck(Prefab);
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is TaskRemovedEvent)
        {
            var instance = Spawn(Prefab);
            // The prefab must carry a TaskCompleatedUi component.
            instance.GetComponent<TaskCompleatedUi>().Init((gameEvent as TaskRemovedEvent).Task);
        }
    }
}
