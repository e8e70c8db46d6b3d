/*
 * Draws a debug menu with OnGUI. A "Cheats" button in the top-left corner toggles a column of
 * controls at x 120. The controls show coins and race index and edit player data directly. Rows
 * are placed by a local yShift that starts at 40 and grows by 40 through shifPositionY, so rows
 * sit at 40, 80, 120 and so on.
 */
using UnityEngine;
using System;

public class CheateMenu : ServicesProviderCommon
{
    bool IsCheatEnable = false;
	/// <summary>
	/// Amount added by "add coins". The text field edits it, keeping the last value that parsed as
	/// an int.
	/// </summary>
	private int coins = 1000;

	private float leftSide = 0;
	/// <summary>
	/// Left edge of the menu column, clear of the 60-wide toggle button at x 0.
	/// </summary>
	float shiftX = 120;


	void Awake()
	{
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(0, 0, 60, 20), "Cheats")) 
		{
			IsCheatEnable = !IsCheatEnable;
		}

        if (!IsCheatEnable) 
        {
            return;
        }

        if (IsCheatEnable) 
        {
            float yShift = 40;
            // Called after each row so the next controls draw 40 pixels lower.
            Action shifPositionY = () => { yShift += 40; };
            GUI.TextArea(new Rect(shiftX, yShift, 100, 40), "coins: "  + CommonDataLoader.PlayerData.Coins);
            shifPositionY();
            
			// Shares the second row with the "Clear coins" button, placed 100 to the right.
			GUI.TextArea(new Rect(shiftX, yShift, 100, 40), "Racelevel: "  + CommonDataLoader.PlayerData.RaceIndex);
            if (GUI.Button(new Rect(shiftX + 100, yShift, 100, 40), "Clear coins"))
            {
                CommonDataLoader.PlayerData.SetCoins(0);
            }
           
            shifPositionY();

            if (GUI.Button(new Rect(shiftX, yShift, 100, 40), "add coins"))
            {
                CommonDataLoader.PlayerData.IncrementCoins(coins);
            }

            int parsedCoins;
            // OnGUI redraws every frame and the field always shows coins.ToString(), so only text
            // that parses replaces coins. Non-numeric input is dropped on the next frame; input is
            // capped at 25 characters.
            if (int.TryParse(GUI.TextField(new Rect(shiftX + 100, yShift, 100, 40), coins.ToString(), 25), out parsedCoins))
            {
                coins = parsedCoins;
            }


            shifPositionY();

            if (GUI.Button(new Rect(shiftX, yShift, 200, 40), "remove bought cars"))
            {
                CommonDataLoader.ClearBoughtCars();
            }

            shifPositionY();

            if (GUI.Button(new Rect(shiftX, yShift, 200, 40), "set first color is bought"))
            {
                CommonDataLoader.SetBoughtFirstColor();
            }

            shifPositionY();

            if (GUI.Button(new Rect(shiftX, yShift, 200, 40), "celar level progress"))
            {
                CommonDataLoader.PlayerData.RaceIndex = 0;
            }

            shifPositionY();

            if (GUI.Button(new Rect(shiftX, yShift, 200, 40), "finished tasks"))
            {
                // Marks every task in the player's task list as finished.
                CommonDataLoader.PlayerData.TasksData.Tasks.ForEach(x=> x.IsFinished = true);
            }

            shifPositionY();
        }
    }
}
