/*
 * Base for UI scripts on an Image: caches the Image on first use and toggles it in Show and Hide,
 * which ButtonBase overrides.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageBase: ServicesProviderCommon, IVisible
{
	private Image image;

	protected Image Image
	{
		get
		{
			return GetImage();
		}
		set
		{
			image = value;
		}
	}

	private Image GetImage()
	{
		if (image == null)
		{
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
