/*
 * Turns the car about the midpoint of its wheels, either by a target angle that a subclass sets or
 * by an automatic pull back toward the road. Subclasses set AngleTarget and call ExecuteRotation
 * once per frame. The automatic path runs only with no manual input, a road angle within
 * AngleAutopilot and an expired autopilot timer. Wall contacts record the touched side.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(CarAxisInitializer))]
[RequireComponent(typeof(CarDeclinationPhysics))]
public class CarRotator : ServicesProviderRace
{
    protected float AngleTarget;
    public float AngleAutopilot = 5f;
    [Tooltip("seconds")] 
    public float DelayAutopilot = 1f;
    public float Sensivity = 500f;
    public float LimitAngle = 100f;
    public float SpeedRestore = 7f;
    private CarAxisInitializer carAxisInitializer;
    private Timer timerEnableAutopilot;
    private CarDeclinationPhysics carPhysics;
    private DirectionType CollideDirecion;
    public float AngleLast { get; private set; }

    private void Awake()
    {
        timerEnableAutopilot = new Timer(0);
        carAxisInitializer = GetComponent<CarAxisInitializer>();
        carPhysics = GetComponent<CarDeclinationPhysics>();
    }

    public void SetAngle(float value)
    {
        AngleTarget = value;
    }
    
    public void ExecuteRotation(bool isManualControll, float speedRotate = 1)
    {
        // AngleTarget acts as degrees per second: 50 with speedRotate 1 and a 0.02 s frame gives a
        // 1 degree turn. AngleLast keeps the value without the frame time.
        var angleChanged = AngleTarget * speedRotate * Time.deltaTime;
        AngleLast =  AngleTarget * speedRotate;
        var angleToRoad = Helper.GetAngleToRoad(transform);
        // Example: AngleAutopilot 5, road angle 3, no input: the car turns 3 * 2 * 0.02 = 0.12
        // degrees this frame.
        if (Mathf.Abs(angleToRoad) <= AngleAutopilot && isManualControll == false && timerEnableAutopilot.IsExpired())
        {
            ExecuteAutoRotate(angleToRoad * 2 * Time.deltaTime);
        }
        else
        {
            // A turn toward a touched wall is dropped; a turn away from it goes on.
            if (IsRotateToWall(angleChanged) == false)
            {
                RotateOnAngle(angleChanged);
                carPhysics.UpdatePhysics(angleChanged);
            }
        }
        // Each frame of input restarts the timer, so the automatic path waits DelayAutopilot
        // seconds after the last input.
        if (isManualControll)
            timerEnableAutopilot.Start(DelayAutopilot);
    }

    private bool IsRotateToWall(float angle)
    {
        // A positive angle turns toward +x about the up axis, so a wall on the right blocks it and
        // a wall on the left blocks a negative angle.
        return (CollideDirecion == DirectionType.Right && angle > 0) || (CollideDirecion == DirectionType.Left && angle < 0);
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        SetCollideDirecion(collision);
    }
    
    private void OnCollisionStay(Collision collision)
    {
        SetCollideDirecion(collision);
    }
    
    private void OnCollisionExit(Collision collision)
    {
        if(collision.collider.gameObject.tag == "Wall")
            CollideDirecion = DirectionType.None;
    }

    private void SetCollideDirecion(Collision collision)
    {
        if (collision.collider.gameObject.tag == "Wall")
        {
            // A first contact point at smaller x than the car means the wall is on the car's left.
            var rightContactCollision = transform.position.x > collision.contacts.First().point.x;
            CollideDirecion = rightContactCollision ? DirectionType.Left : DirectionType.Right;
        }
    }

    protected virtual void ExecuteAutoRotate(float angle)
    {
        RotateOnAngle(angle);
    }

    protected void RotateOnAngle(float angle)
    {
        carPhysics.UpdatePhysics(angle);
        transform.RotateAround(carAxisInitializer.CenterWheels.transform.position, Vector3.up, angle);
    }
}
