/*
 * Steering-wheel touch control. A touch that begins inside the HelmImage rectangle starts a swipe,
 * and that swipe keeps turning the wheel wherever the finger moves until all touches end. The
 * wheel angle AngleHelm, plus the car's angle to the road, becomes AngleTarget for
 * ExecuteRotation. When the automatic path runs, the override eases AngleHelm back to zero at
 * SpeedRestore per second before turning.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class CarSteeringController : ControllerSwitcher
{
    
    public float AngleHelm { get; private set; }
    
    public float SpeedRotate = 5;

    private Vector2 leftTopScreen;
    private Vector2 rightBottomScreen;
    private bool isSwipe;
    private Image HelmImage;
    private Vector3[] corners = new Vector3[4];
    private float lastAngleHelm;

    private float sensivity
    {
        get
        {
            // With the default Sensivity of 500 this gives 0.1 wheel degrees per pixel of swipe.
            return Sensivity / 5000;
        }
    }

    void Start()
    {
        Init();
        var helmObj = GameObject.FindGameObjectWithTag("HelmImage");
        if (helmObj == null)
            throw new Exception(string.Format("Help object with tag {0} not found in scene", "HelmImage"));
        HelmImage = helmObj.GetComponent<Image>();
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so indexes 1 and 3
        // are the opposite corners. IsTapOnHelm compares them with touch pixels.
        HelmImage.rectTransform.GetWorldCorners(corners);
        leftTopScreen = corners[1];
        rightBottomScreen = corners[3];
    }
    
    protected override ControllerType GetMyType()
    {
        return ControllerType.Steering;
    }

    protected override void ExecuteAutoRotate(float angle)
    {
        if (AngleHelm == 0)
        {
            RotateOnAngle(0);
        }
        else
        {
            // Example: SpeedRestore 7 and a 0.02 s frame give 0.14. A wheel angle of 0.1 would
            // pass zero, so it is set to 0 instead.
            var value = SpeedRestore * Time.deltaTime;
            if (AngleHelm > 0)
            {
                AngleHelm -= value;
                if (AngleHelm < 0)
                    AngleHelm = 0;
            }
            else
            {
                AngleHelm += value;
                if (AngleHelm > 0)
                    AngleHelm = 0;
            }
        }
        RecalculateAngle();
        RotateOnAngle(AngleTarget * SpeedRotate * Time.deltaTime);
    }

    private bool IsTapOnHelm(Vector2 position)
    {
        if (position.x >= leftTopScreen.x && position.x <= rightBottomScreen.x &&
            position.y >= rightBottomScreen.y && position.y <= leftTopScreen.y)
        {
            return true;
        }
        return false;
    }
    
    private void Update()
    {
        var directionType = DirectionType.None;
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            
            if (isSwipe == false && touch.phase == TouchPhase.Began && IsTapOnHelm(touch.position))
                isSwipe = true;
            
            if (isSwipe)
            {
                // The size of the whole move is used and only its sign comes from x. A delta of
                // (-30, 40) gives -50, which is -5 degrees at 0.1 per pixel.
                var deltaX = touch.deltaPosition.magnitude;
                directionType = DirectionType.Right;
                if (touch.deltaPosition.x < 0)
                {
                    directionType = DirectionType.Left;
                    deltaX *= -1.0f;
                }
                AngleHelm += deltaX * sensivity;
                AngleHelm = Mathf.Clamp(AngleHelm, -LimitAngle, LimitAngle);
            }
        }
        else
        {
            directionType = DirectionType.None;
            isSwipe = false;    
        }
        RecalculateAngle();
        // During a swipe directionType is never None, even on a frame with no movement, so the
        // automatic path cannot run.
        ExecuteRotation(directionType != DirectionType.None, SpeedRotate);
    }

    private void RecalculateAngle()
    {
        // This is AngleHelm plus the road angle: wheel 10 and road angle 3 give 13.
        AngleTarget = AngleHelm - Helper.GetAngleToRoad(transform) * -1;
    }
}
