using UnityEngine;
using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;

/// <summary>
/// Moves the camera along a spline using horizontal drag input in the middle area of the screen
/// </summary>
public class CameraGarage : MonoBehaviour
{
    public BGCcCursor Cursor;
    float rotSpeed = 0;

    Transform RotatorTransform;

    private bool NoInput;

    private Vector2 lastPosition = Vector2.zero;

    // Update is called once per frame
    void Update()
    {
        ExecuteInput();
        ExecuteRotation();
    }

    /// <summary>
    /// Read input and change rotation speed
    /// </summary>
    private void ExecuteInput()
    {

        // Any press outside the middle band sets NoInput, so the next valid press starts with zero
        // delta instead of jumping.
        if (Input.GetMouseButton(0) || Input.touchCount > 0)
        {
            if (IsValidScreenArea())
            {
                float rotAdd = 0;

                if (Input.GetMouseButton(0))
                {
                    rotAdd = GetDeltaInput((Vector2)Input.mousePosition);
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    rotAdd = GetDeltaInput(Input.GetTouch(0).position);
                }

                // Dragging left gives positive speed; delta is scaled by frame time and divided by
                // 1000, e.g. 50 px at 0.02 s adds -0.001.
                rotAdd *= Time.deltaTime / 1000 *-1;

                // Input against the current spin counts five times over, so reversing direction
                // brakes quickly.
                if (rotSpeed > 0 && rotAdd < 0 || rotSpeed < 0 && rotAdd > 0)
                {
                    rotAdd *= 5;
                }

                rotSpeed += rotAdd;
                NoInput = false;
            }
            else
            {
                NoInput = true;
            }
        }
        else
        {
            NoInput = true;
        }
    }

    /// <summary>
    /// The first sample after no input only records the position and returns 0.
    /// </summary>
    private float GetDeltaInput(Vector2 newInput)
    {
        if (!NoInput)
        {
            float deltaInput = lastPosition.x - newInput.x;
            lastPosition = newInput;

            return deltaInput;
        }
        else
        {
            lastPosition = newInput;
            return 0;
        }
    }

    /// <summary>
    /// Execute rotation around
    /// </summary>
    private void ExecuteRotation()
    {
        // Speed decays toward zero each frame by a fraction of deltaTime.
        rotSpeed = Mathf.Lerp(rotSpeed, 0, Time.deltaTime);

        // Wraps the ratio into 0..1 when the step crosses an end, so the camera loops around the
        // closed spline; e.g. 0.98 + 0.05 becomes 0.03.
        if (Cursor.DistanceRatio + rotSpeed > 1)
            Cursor.DistanceRatio = Cursor.DistanceRatio + rotSpeed - 1;
        else if (Cursor.DistanceRatio + rotSpeed < 0)
            Cursor.DistanceRatio = Cursor.DistanceRatio + rotSpeed + 1;
        else
            Cursor.DistanceRatio += rotSpeed;

        // The showroom centre is assumed at the world origin.
        Camera.main.transform.LookAt(Vector3.zero);
    }

    /// <summary>
    /// Checking valid screen area
    /// </summary>
    private bool IsValidScreenArea()
    {
        if (Input.GetMouseButton(0))
            return PositionInValidArea(Input.mousePosition);
        else if (Input.touchCount > 0)
            return PositionInValidArea(Input.GetTouch(0).position);

        return false;
    }

    private bool PositionInValidArea(Vector2 position)
    {
        // Only the middle 60% of screen height counts, leaving the top and bottom 20% for UI.
        return position.y < Screen.height - Screen.height * .2f && position.y > Screen.height * .2f;
    }

}
