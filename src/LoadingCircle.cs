/*
 * Shows a spinning loading indicator and its background between StartLoadLevelEvent and
 * FinishedLoadLevelEvent, which LoadLevelUi raises.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class LoadingCircle : ImageBase, IEventHandler
{
	public Image Background;

	private RectTransform rectComponent;
	private float rotateSpeed = 200f;
	    
	public void EventHandler(IEvent gameEvent)
	{
		if(gameEvent is StartLoadLevelEvent)
		{
			this.Show();
			Background.enabled = true;
		}
		else if(gameEvent is FinishedLoadLevelEvent)
		{
			Background.enabled = false;
			this.Hide();
		}
    }

    // Use this for initialization
    void Start()
    {
		Helper.NullCheck(Background);
		rectComponent = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
		// Spins at 200 degrees per second while the image is enabled, so one full turn takes 1.8
		// seconds.
		if (Image.enabled) {
			rectComponent.Rotate(0f, 0f, this.rotateSpeed * Time.deltaTime);
		}
    }
}
