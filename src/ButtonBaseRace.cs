/*
 * Base for race-scene buttons whose Show and Hide enable or disable the Image, the Button and the
 * first child's Text together.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class ButtonBaseRace : ServicesProviderRace, IVisible
{
	protected Image Image 
	{
		get {
			return GetComponent<Image>();
		}
	}

	protected Button Button 
	{
		get {
			return GetComponent<Button>();
		}
	}

	/// <summary>
	/// Reads the first child, so the button needs at least one child. Each access looks the
	/// component up again rather than caching it.
	/// </summary>
	protected Text Text {
		get {
			return this.transform.GetChild(0).GetComponent<Text>();
		}
	}
	
	public void Hide()
	{
		Image.enabled = false;
		Button.enabled = false;
        if (Text != null)
        {
            Text.enabled = false;
        }
	}

	public void Show()
	{
		Image.enabled = true;
		Button.enabled = true;
        if (Text != null)
        {
            Text.enabled = true;
        }
	}
}
