/// <summary>
/// Show and Hide contract implemented by the image, button and text bases.
/// </summary>
public interface IVisible
{
	void Show();
	void Hide();
}
