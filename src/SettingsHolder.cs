/*
 * Loads the named CSV settings tables into nested dictionaries on first access: table name, then
 * row key, then column key and value. It draws a runtime GUI with one toggle button per table that
 * shows that table's fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SettingsHolder : MonoBehaviour
{
    public const string Races = "races";
    public const string Cars = "cars";
    public const string Revive = "revive";
    public const string Common = "common";
    public const string Colors = "colors";
    public const string Tasks = "tasks";
	public const string Localisations = "localisations";

	public Dictionary<string, bool> isDraw;
	/// <summary>
	/// Every read goes through GetSettings, so the first access from any caller triggers the CSV
	/// load.
	/// </summary>
	public Dictionary<string, Dictionary<string, Dictionary<string, object>>> Settings { get { return GetSettings(); } }

	Dictionary<string, Dictionary<string, Dictionary<string, object>>> settings;

	float scrollPosition = 0f;

	/// <summary>
	/// Вернуть первый ключ в таблице
	/// </summary>
	public string GetFirstKey(string tableName)
	{
		// Returns the key after the first column in the table's first row; it throws if the table
		// is empty or has only one column.
		return Settings[tableName].First().Value.Skip(1).First().Key;
	}

	/// <summary>
	/// One button per table on the right edge toggles drawing that table's editable fields.
	/// </summary>
	void OnGUI()
	{
		float y = 0;
		// Iterates over a copy of the keys, since the loop body writes to isDraw while walking the
		// tables.
		foreach (var tableName in Settings.Keys.ToList())
		{
			if (GUI.Button(new Rect(Screen.width - 200, y, 200, 40), tableName))
			{
				// A click flips the table's flag; its fields are drawn from the next GUI pass on.
				isDraw[tableName] = !isDraw[tableName];
			}
			// Buttons stack 40 pixels apart, so the fourth table's button starts at y = 120.
			y += 40;
			if (isDraw[tableName])
			{
				Helper.DrawSettings(Settings[tableName]);
			}
		}
	}

	private Dictionary<string, Dictionary<string, Dictionary<string, object>>> GetSettings()
	{
		if (settings == null)
		{
			// Created together with the settings, because OnGUI indexes isDraw by every table
			// name.
			isDraw = new Dictionary<string, bool>();
			settings = new Dictionary<string, Dictionary<string, Dictionary<string, object>>> { };
			AddSettings(Races, Cars, Revive, Common, Colors, Tasks, Localisations);
		}
		return settings;
	}

	private void AddSettings(params string[] fileNames)
	{
		foreach (var item in fileNames)
		{
			// Add throws if a file name appears twice, and each table's draw flag starts off.
			settings.Add(item, CSVReader.Read(item).MapData());
			isDraw.Add(item, false);
		}
	}
}
