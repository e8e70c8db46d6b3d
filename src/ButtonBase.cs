/*
 * Image-based UI button whose Show and Hide also toggle the Button component and every other
 * script on it and its children.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(Button))]
public class ButtonBase : ImageBase, IVisible
{
	private Button button;
	List<MonoBehaviour> children;

	protected Button Button
	{
		get
		{
			return GetButton();
		}
		set
		{
			button = value;
		}
	}

	private Button GetButton()
	{
		if(button == null)
		{
			button = GetComponent<Button>();
		}

		return button;
	}

	public override void Show()
	{
		// GetComponentsInChildren includes this object's own components, such as its Button and
		// Image, so only this script is left untouched.
		ChangeVisibleChildrens(true);
		Button.enabled = true;
		base.Show();
	}

	public override void Hide()
	{
		ChangeVisibleChildrens(false);
		Button.enabled = false;
		base.Hide();
	}

	/// <summary>
	/// Unlike Hide, leaves child scripts enabled and only disables clicking and the image.
	/// </summary>
	public void Innactive()
    {
		Button.enabled = false;
		base.Hide();
	}

	private void ChangeVisibleChildrens(bool isVisible)
	{
		GetComponentsInChildren<MonoBehaviour>().ToList().Where(x => x != this).ToList().ForEach(x =>
			{
				x.enabled = isVisible;
			});
	}
}
