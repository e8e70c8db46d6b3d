/*
 * Static utilities shared by the game: locating tagged service objects, collecting scene event
 * handlers, converting speeds, building colours from settings, measuring a transform's yaw against
 * world forward, and drawing an IMGUI editor for settings tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Helper
{
    #region HelperGetters

    public static GameEventSystem GetGameEventSystem()
    {
        // Throws ArgumentNullException when no object tagged RaceServices exists.
        return FindRaceServicesObject().GetComponent<GameEventSystem>();
    }

    public static GameObject FindRaceServicesObject()
    {
        var raceServicesGameObject = GameObject.FindGameObjectWithTag("RaceServices");
        NullCheck(raceServicesGameObject);

        return raceServicesGameObject;
    }

    public static GameObject FindCommonServicesObject()
    {
        var commonServicesGameObject = GameObject.FindGameObjectWithTag("CommonServices");
        NullCheck(commonServicesGameObject);

        return commonServicesGameObject;
    }

    public static GameObject FindGarageServicesObject()
    {
        var garageServices = GameObject.FindGameObjectWithTag("GarageServices");
        NullCheck(garageServices);

        return garageServices;
    }

    #endregion

    /// <summary>
    /// Used as an assertion: the exception always names the parameter anyObject, not the caller's
    /// variable.
    /// </summary>
    public static void NullCheck(System.Object anyObject)
    {
        if (anyObject == null)
        {
            throw new ArgumentNullException("anyObject");
        }
    }

    public static IEnumerable<IEventHandler> GetInheritInterfaces<T>()
    {
        // FindObjectsOfTypeAll also returns inactive objects and assets, and the filter below
        // keeps only objects that belong to a scene.
        MonoBehaviour[] monos = Resources.FindObjectsOfTypeAll<MonoBehaviour>();

        var inheritEventHandlers = from x in monos
                                   where x.GetType().GetInterfaces().Contains(typeof(T))
                                   && (x.gameObject.scene.name != null)
                                   select x;

        return inheritEventHandlers.ToList().ConvertAll(x => (IEventHandler)x);
    }

    public static float Km_HToM_S(float speed)
    {
        // Divides by 3.6, so 72 km/h gives 20 m/s.
        return speed * 1000 / 3600;
    }

    public static float M_SToKm_H(float speed)
    {
        // Multiplies by 3.6, so 20 m/s gives 72 km/h.
        return speed * 3600 / 1000;
    }

    public static Color GetColorByColorKey(SettingsHolder settingsHolder, string colorKey)
    {
        Dictionary<string,Dictionary<string, object>> settings = settingsHolder.Settings["colors"];
        string stringColor = settings["rgba"][colorKey].ToString();

        // The string is four semicolon-separated values from 0 to 255, each parsed with the
        // current culture and divided by 255; "255;128;0;255" gives (1, 0.502, 0, 1).
        List<float> colors = stringColor.Split(';').ToList().ConvertAll(x => float.Parse(x) / 255);

        // Fewer than four parts throws when a missing index is read.
        return new Color(colors[0], colors[1], colors[2], colors[3]);
    }

    /// <summary>
    /// Calculate or clockwise or counter-clockwise
    /// </summary>
    /// <param name="directionObject"></param>
    /// <param name="forward"></param>
    public static int GetRotateDirectionToRoad(Vector3 directionObject, Vector3 forward)
    {
        // The sign of the cross product's y part gives the turn side: direction right and forward
        // along Z gives y = -1, so the method returns -1; parallel vectors give 0 and also -1.
        Vector3 resultDirection = Vector3.Cross(directionObject, forward);
        return Vector3.Dot(Vector3.up, resultDirection) > 0 ? 1 : -1;
    }

    /// <summary>
    /// Calculate angle between object's transform and direction on the road
    /// </summary>
    /// <param name="transformObject"></param>
    public static float GetAngleToRoad(Transform transformObject, bool isTwoDirection = false)
    {
        Vector3 forward = Vector3.forward;
        // Only the yaw is kept, so pitch and roll do not affect the angle.
        Vector3 directionObject = Quaternion.Euler(0, transformObject.rotation.eulerAngles.y, 0) * Vector3.forward;

        float angleDev = Vector3.Angle(directionObject, forward);
        // Vector3.Angle is already 0 to 180; with isTwoDirection, a heading past 90 degrees is
        // measured against backward instead.
        if (Mathf.Abs(angleDev) > 90 && isTwoDirection)
        {
            forward *= -1;
            angleDev = Vector3.Angle(directionObject, forward);
        }

        // Example: yaw 170 with isTwoDirection gives 10 against -forward, and the cross product
        // has positive y, so the result is +10; yaw 90 without it gives -90.
        return angleDev * GetRotateDirectionToRoad(directionObject, forward); 
    }

    /// <summary>
    /// Draws editable IMGUI fields for settings rows and writes edits back; non-string values are
    /// parsed as floats and keep their value while the text is not a number. Returns the last row's y.
    /// </summary>
    public static float DrawSettings(Dictionary<string, Dictionary<string, object>> settings, float yStartPosition = 40,
        float xStartPosition = 200)
    {
        float yPosition = yStartPosition;
        System.Action NextLine = () => { yPosition += 40; };
        float xPosition = xStartPosition;
        System.Action NextCell = () => { xPosition += 200; };

        // Uses index-based ElementAt instead of foreach, so writing values back inside the loop
        // does not break enumeration; updates to existing keys leave the count unchanged.
        for (int i = 0; i < settings.Count; i++)
        {
            KeyValuePair<string,Dictionary<string,object>> dataSetting = settings.ElementAt(i);
            // Rows are 40 apart, and the first row sits at yStartPosition + 40; with no rows, the
            // start value is returned.
            NextLine();
            // Each row starts a cell left of xStartPosition, and the first cell moves it to
            // xStartPosition for the name, then 200 further for values.
            xPosition = xStartPosition - 200;
            for (int j = 0; j < dataSetting.Value.Count; j++)
            {
                KeyValuePair<string, object> pair = dataSetting.Value.ElementAt(j);
                if (j == 0)
                {
                    NextCell();
                    GUI.TextArea(new Rect(xPosition, yPosition, 200, 40), pair.Value.ToString());
                    NextCell();
                }
                else
                {
                    // Column headers are drawn only above the first row, in a 20-high strip.
                    if (i == 0)
                        GUI.TextArea(new Rect(xPosition, yPosition - 20, 100, 20), pair.Key);

                    if (!(pair.Value is string))
                    {
                        float value;
                        if (float.TryParse(GUI.TextField(new Rect(xPosition, yPosition, 100, 40), pair.Value.ToString(), 25), out value))
                            dataSetting.Value[pair.Key] = value;
                    }
                    else
                    {
                        // String values are stored exactly as typed, up to 25 characters.
                        dataSetting.Value[pair.Key] = GUI.TextField(new Rect(xPosition, yPosition, 100, 40), pair.Value.ToString(), 25);
                    }

                    xPosition += 100;
                }
            }
        }

        return yPosition;
    }
}
