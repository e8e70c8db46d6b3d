/*
 * Toggles the settings panel, nearly freezing time while it is open and restoring a time scale of
 * 1 when it closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSettingsUi : MonoBehaviour
{
    public GameObject SettingsPanel;

	void Start()
	{
		Helper.NullCheck(SettingsPanel);
	}

    public void ShowHide()
    {
        SettingsPanel.SetActive(!SettingsPanel.activeSelf);
        // activeSelf is read after the toggle, so the branch follows the new state.
        if (SettingsPanel.activeSelf)
        {
            Time.timeScale = 0.000001f;
        }
        else
        {
			Time.timeScale = 1;
        }
    }
}
