/*
 * Base for UI scripts on a Text: caches the Text component on first use and toggles it in Show and
 * Hide.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextBase : ServicesProviderCommon ,IVisible
{
	private Text text;

	protected Text Text
	{
		get
		{
			return GetText();
		}
		set
		{
			text = value;
		}
	}

	private Text GetText()
	{
		if (text == null)
		{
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
