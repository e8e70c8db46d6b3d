using UnityEngine;

/// <summary>
/// The race intro: after Seconds it raises CutSceneFinishedEvent, which nothing else raises; that
/// starts the countdown (StartRaceAnimationUi) and hides the tasks panel.
/// </summary>
public class CutScene : ServicesProviderRace
{
	public float Seconds = 2;

	private float time;

	void Update()
	{
		time += Time.deltaTime;
		if (time >= Seconds)
		{
			EventSystemCommon.AddEvent(new CutSceneFinishedEvent());
			enabled = false;
		}
	}
}
