/*
 * Holds per-car data, including the UI sprite and the name used as the settings key. SetColor
 * tints the car by writing a settings-derived colour, scaled by an amplifier, into each main
 * renderer's material.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarInfo : ServicesProviderCommon {
    public Sprite UiSprite;
    public string Name;

    public List<MeshRenderer> MainMeshRenderers;

    void Start () {
        Helper.NullCheck(UiSprite);
        Helper.NullCheck(MainMeshRenderers);
    }

    public void SetColor(string colorKey, float amplifire = 1f)
    {
        var color = Helper.GetColorByColorKey(this.SettingsHolder, colorKey);
        color *= amplifire;

        foreach (var mesh in this.MainMeshRenderers)
        {
            // sharedMaterial is the material asset itself, so every renderer using it changes
            // colour too.
            mesh.sharedMaterial.SetColor("_Color", color);
        }
    }
}
