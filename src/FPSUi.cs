/*
 * Shows a smoothed frame rate with its running maximum, minimum and their midpoint at the top of
 * the screen, plus a Reset button. Update keeps a moving average of the frame time, and OnGUI
 * turns it into fps and updates the extremes. When timerReset expires, the extremes are cleared a
 * single time and the timer is dropped.
 */
using UnityEngine;

class FPSUi : MonoBehaviour
{
    private float deltaTime = 0.0F;
    private float maxFps;
    private float minFps;
    private Timer timerReset;

    void Start()
    {
        timerReset = new Timer(7);
    }


    void Update()
    {
        // Each frame moves the average 10% toward the new frame time: an average of 0.020 and a
        // frame of 0.030 give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        if (timerReset != null && timerReset.IsExpired())
        {
            timerReset = null;
            maxFps = 0;
            // With the minimum at MaxValue, the next fps reading becomes the new minimum.
            minFps = float.MaxValue;
        }
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();
        
        Rect rect = new Rect((w - 300) / 2, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Integer maths gives about 4% of screen height, so 43 for a height of 1080.
        style.fontSize = h * 2 / 50;
        style.normal.textColor = new Color(0.0f, 1.0f, 0.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        if (fps > maxFps)
        {
            maxFps = fps;
        }

        if (fps < minFps)
        {
            minFps = fps;
        }

        // "average" is the midpoint of max and min, not a mean over frames.
        string text = string.Format("({1:0.} fps max {2:0.} min {3:0.}) average {4:0.}", 
            msec, fps, maxFps, minFps, (maxFps + minFps)/2);
        GUI.Label(rect, text, style);


        var buttonReset = new Rect(300, h * 2 / 50, 100, h*2/100);
        if (GUI.Button(buttonReset, "Reset"))
        {
            maxFps = 0;
            minFps = float.MaxValue;
        }
    }
}
