/*
 * Shows the coins value from the "common" settings each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsBankUi : TextBase
{
	void OnEnable()
	{
		Text.text = SettingsHolder.Settings["common"]["coins"]["values"].ToString();
	}
}
