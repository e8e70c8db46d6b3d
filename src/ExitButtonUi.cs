/*
 * Quits the application when the object is clicked, through Application.Quit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitButtonUi : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		Application.Quit();
	}
}
