/*
 * Opens the settings panel whenever Escape is pressed, checked every frame.
 */
using UnityEngine;

public class SettingsPanelUi : ServicesProviderCommon
{
    public GameObject Panel;

    void Awake()
    {
        Helper.NullCheck(Panel);
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Panel.SetActive(true);
        }
    }
}
