/*
 * Steers by touch side or the A and D keys, with a held key taking precedence over a touch. Each
 * frame RecalculateAngle grows AngleTarget by Sensivity per second toward the chosen side and
 * relaxes it toward zero without input. Past 65 degrees from the road it pushes back toward the
 * road instead. ExecuteRotation then applies AngleTarget.
 */
using UnityEngine;

[RequireComponent(typeof(CarRotator))]
public class CarSwipeController : ControllerSwitcher
{
    private CarRotator carControllerRotate;

    private void Start()
    {
        Init();
        carControllerRotate = GetComponent<CarRotator>();
    }
    
    private void Update()
    {
        var dirCorection = DirectionType.None;
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            // A touch exactly at mid-screen gives no direction.
            if (touch.position.x < Screen.width / 2)
                dirCorection = DirectionType.Left;
            else
                if (touch.position.x > Screen.width / 2)
                    dirCorection = DirectionType.Right;
        }

        if (Input.GetKey(KeyCode.A))
            dirCorection = DirectionType.Left;
        else if (Input.GetKey(KeyCode.D))
            dirCorection = DirectionType.Right;
        RecalculateAngle(dirCorection);
        carControllerRotate.ExecuteRotation(dirCorection != DirectionType.None);
    }

    protected override ControllerType GetMyType()
    {
        return ControllerType.Swipe;
    }

    private void RecalculateAngle(DirectionType directionType)
    {
        // Sensivity 500 and a 0.02 s frame give 10 degrees per frame.
        var autoRotate = Sensivity * Time.deltaTime;
        if (NeedHelpAutoRotate())
        {
            var rotateToRoad = Helper.GetRotateDirectionToRoad(transform.forward, Vector3.forward);
            AngleTarget += autoRotate * rotateToRoad * 100;
        }
        else if (directionType == DirectionType.Left)
        {
            AngleTarget -= autoRotate;
        }
        else if (directionType == DirectionType.Right)
        {
            AngleTarget += autoRotate;
        }
        else
        {
            // With SpeedRestore 7 and a 0.02 s frame, t is 0.14, so 50 falls to 43.
            AngleTarget = Mathf.Lerp(AngleTarget, 0, SpeedRestore * Time.deltaTime);
        }
        AngleTarget =  Mathf.Clamp(AngleTarget, -LimitAngle, LimitAngle);
    }

    private bool NeedHelpAutoRotate()
    {
        var angleToRoad = Helper.GetAngleToRoad(transform);
        if (angleToRoad < -65 || angleToRoad > 65)
            return true;
        return false;
    }

}
