/*
 * Base for UI scripts on a Slider, caching the Slider component on first access; the setter can
 * replace it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderBase : ServicesProviderCommon
{
	private Slider slider;

	protected Slider Slider
	{
		get
		{
			return GetSlider();
		}
		set
		{
			slider = value;
		}
	}

	private Slider GetSlider()
	{
		if (slider == null)
		{
			slider = GetComponent<Slider>();
		}

		return slider;
	}
}
