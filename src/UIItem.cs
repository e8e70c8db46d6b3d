/*
 * One colour entry in the shop. Init stores the colour key, tints the image through
 * Helper.GetColorByColorKey and shows the colour's upper-cased name from the "colors" settings.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIItem : ServicesProviderCommon
{
    public string ColorKey;
	public Image Image;
	public Button Button;
	public Text Text;

    public void Init(string colorKey)
    {
		this.ColorKey = colorKey;
		var colorDictionary = SettingsHolder.Settings["colors"];
		Image.color = Helper.GetColorByColorKey(SettingsHolder, colorKey);
        Text.text = colorDictionary["name"][colorKey].ToString().ToUpper();
    }

	public int GetCost()
	{
		var colorDictionary = SettingsHolder.Settings["colors"];
		// The cost is read as a float and then truncated, so 149.9 gives 149.
		return (int)((float)colorDictionary["cost"][ColorKey]);
	}
}
