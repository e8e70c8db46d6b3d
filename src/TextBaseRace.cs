/*
 * Base for race-scene texts whose Show and Hide enable or disable the Text component, cached on
 * first access.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class TextBaseRace : ServicesProviderRace, IVisible
{
	private Text text;

	protected Text Text {
		get { return GetText();  }
		// Assigning null forces a fresh lookup on the next read.
		set { text = value;  }
	}
	
	private Text GetText() {
		if (text == null) {
			text = GetComponent<Text>();
		}
		
		return text;
	}

	public void Show()
	{
		Text.enabled = true;
	}

	public void Hide()
	{
		Text.enabled = false;
	}
}
