/*
 * Base for race-scene images whose Show and Hide enable or disable the Image.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageBaseRace : ServicesProviderRace, IVisible
{
	private Image image;

	/// <summary>
	/// The Image component is cached on first access.
	/// </summary>
	protected Image Image {
		get { return GetImage();  }
		// Setting null makes the next read look the component up again.
		set { image = value;  }
	}

	private Image GetImage() {
		if (image == null) {
			image = GetComponent<Image>();
		}

		return image;
	}

	public virtual void Show()
	{
		Image.enabled = true;
	}

	public virtual void Hide()
	{
		Image.enabled = false;
	}
}
