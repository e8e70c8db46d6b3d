/*
 * IVisible that hides or shows by flipping the enabled flag of every Text, Button and Image under
 * this object. The GameObjects stay active, so their scripts keep running.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class VisibleChildrensUi : MonoBehaviour, IVisible
{
    /// <summary>
    /// Filled once, on the first Show or Hide. Elements added later are never toggled. Children
    /// that are inactive at that moment are also skipped, because GetComponentsInChildren leaves
    /// out inactive objects by default.
    /// </summary>
    private List<Text> Texts;
    private List<Button> Buttons;
    private List<Image> Images;

    public void Hide()
    {
        Init();
        VisibleChange(false);
    }

    public void Show()
    {
        Init();
        VisibleChange(true);
    }

    void VisibleChange(bool isShow)
    {
        Texts.ForEach(x => x.enabled = isShow);
        Buttons.ForEach(x => x.enabled = isShow);
        Images.ForEach(x => x.enabled = isShow);
    }

    void Init()
    {
        // Texts serves as the guard for all three lists, which are filled together.
        if (Texts == null)
        {
            Texts = gameObject.GetComponentsInChildren<Text>().ToList();
            Buttons = gameObject.GetComponentsInChildren<Button>().ToList();
            Images = gameObject.GetComponentsInChildren<Image>().ToList();

            Texts.AddRange(gameObject.GetComponents<Text>().ToList());
            Buttons.AddRange(gameObject.GetComponents<Button>().ToList());
            Images.AddRange(gameObject.GetComponents<Image>().ToList());
        }
    }
}
