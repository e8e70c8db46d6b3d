/*
 * Shows ComboService.ComboRewardRace, refreshed every frame.
 */
using UnityEngine;

public class UiScoreText : TextBaseRace
{
	void Update () 
	{
		Text.text = ComboService.ComboRewardRace.ToString();
	}
}
