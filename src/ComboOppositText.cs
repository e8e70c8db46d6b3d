/*
 * Shows its text only while ComboService reports IsBackward, checked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboOppositText : TextBaseRace
{
	void Update () 
	{
		Text.enabled = ComboService.IsBackward;
	}
}
