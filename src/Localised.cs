/*
 * Replaces the Text's content, read as a key, with its English localisation.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localised : TextBase
{
    void Start()
    {
       Text.text = SettingsHolder.Settings["localisations"][Text.text]["English"].ToString();  
    }
}
