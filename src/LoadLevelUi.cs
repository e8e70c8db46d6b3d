/*
 * Loads the scene named by Level.ToDescription() asynchronously on click. It raises
 * StartLoadLevelEvent before the load and FinishedLoadLevelEvent after it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class LoadLevelUi : ServicesProviderCommon, IPointerClickHandler
{
	public LevelType Level;

	public void OnPointerClick(PointerEventData eventData)
	{
        StartCoroutine (StarLoad ());
	}

	IEnumerator StarLoad()
	{
        EventSystemCommon.AddEvent(new StartLoadLevelEvent());
        AsyncOperation async = SceneManager.LoadSceneAsync(Level.ToDescription());
		// Yielding the AsyncOperation resumes the coroutine only once loading has completed.
		yield return async;
        EventSystemCommon.AddEvent(new FinishedLoadLevelEvent());
	}
}
