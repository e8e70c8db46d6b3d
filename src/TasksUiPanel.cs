/*
 * Panel showing three task items. Garage task refreshes only update the items. A race task refresh
 * updates them, shows Container and starts a 5-second timer, and Update hides the panel when that
 * timer expires. A finished cutscene hides it immediately.
 */
using UnityEngine;

public class TasksUiPanel : ServicesProviderRace, IEventHandler
{
    public GameObject Container;
    private Timer closeTimer;
    public System.Collections.Generic.List<TaskItemUi> taskItems = new System.Collections.Generic.List<TaskItemUi>();

    // Use this for initialization
    void Start()
    {
        // InitTasksSliders writes to indices 0–2, so exactly three item slots are required.
        if (taskItems.Count != 3)
        {
            throw new System.Exception("no enought tasks items ui");
        }

        Helper.NullCheck(Container);
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is GarageTasksRefreshed)
        {
            InitTasksSliders();
        }

        if (gameEvent is CutSceneFinishedEvent)
        {
            Container.SetActive(false);
        }

        if (gameEvent is RaceTasksRefreshedEvent)
        {
            InitTasksSliders();
            Container.SetActive(true);
            // Replacing the timer restarts the countdown if the panel is already open.
            closeTimer = new Timer(5);
        }
    }

    void InitTasksSliders()
    {
        // The player's task list must hold at least three tasks, which are assigned to the items
        // by index.
        var tasks = CommonDataLoader.PlayerData.TasksData.Tasks;

        for (int i = 0; i < 3; i++)
        {
            Debug.Log("init " + tasks[i].GetDescription(this));
            taskItems[i].Task = tasks[i];
        }
    }

    void Update()
    {
        if (closeTimer != null && closeTimer.IsExpired())
        {
            closeTimer = null;
            Container.SetActive(false);
        }
    }
}
