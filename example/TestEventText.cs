// The host's view of TestEvent in the "Tools" scene: nothing in the game listens to it, so this label
// shows the last one raised.
using UnityEngine;
using UnityEngine.UI;

public class TestEventText : MonoBehaviour, IEventHandler
{
	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is TestEvent)
			GetComponent<Text>().text = "TestEvent ftw " + (gameEvent as TestEvent).ftw;
	}
}
