/*
 * Debug overlay for speed and acceleration. Each time the timer resets, Update takes the average
 * speed over the last interval from the change in position. It takes acceleration from the change
 * in that speed. OnGUI prints both values, and a blue ray is drawn up from CarAxisInitializer's
 * CenterWheels.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(CarAxisInitializer), typeof(CarRotator))]
public class CarDebug : MonoBehaviour
{
    public float CurrentSpeed { get; private set; }

    Rigidbody rigidBody;
    float yShift;
    Vector3 lastPosition;
    float acceleration;
    Timer timer;
    CarAxisInitializer carAxisInitializer;
    CarRotator carControllerRotate;

    private void Awake()
    {
        timer = new Timer(0);
        timer.Start(0.7f);

        rigidBody = GetComponent<Rigidbody>();
        carAxisInitializer = GetComponent<CarAxisInitializer>();
        carControllerRotate = GetComponent<CarRotator>();
    }   

    private void Update()
    {
        if (timer.IsReset())
        {
            // Average speed over the interval, e.g. 14 m over a Duration of 0.7 gives 20.
            // lastPosition starts at the origin, so the first sample measures distance from there.
            var currectSpeed = (transform.position - lastPosition).magnitude / timer.Duration;
            acceleration = (currectSpeed - CurrentSpeed)/ timer.Duration;

            // Assigned after the acceleration line, so that line still compares against the
            // previous sample.
            CurrentSpeed = currectSpeed;

            lastPosition = transform.position;
        }
        
        Debug.DrawRay(carAxisInitializer.CenterWheels.transform.position, Vector3.up * 20, Color.blue);
    }

    private void OnGUI()
    {
        yShift = 0;
        GUI.TextArea(new Rect(Screen.width/2f + 150, yShift, 150, 40), "v (км/ч): " + Helper.M_SToKm_H(this.CurrentSpeed));

        yShift += 40;
        GUI.TextArea(new Rect(0, yShift, 75, 40), "a (м/c*с):" + this.acceleration);
    }
}
