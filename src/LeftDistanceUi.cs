/*
 * Shows the remaining race distance rounded up and never below 0, so 12.2 shows 13.
 */
using UnityEngine;

public class LeftDistanceUi : TextBaseRace
{
    void Update()
    {
		var distanse = Mathf.Ceil(RaceManager.GetLeftDistance());
		if (distanse < 0) {
			distanse = 0;
		}
        Text.text = distanse.ToString();
    }
}
