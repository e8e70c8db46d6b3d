/*
 * Tilts CarBody about its local z axis in response to turning. UpdatePhysics takes the turn angle
 * and computes the centrifugal force from mass, speed and turn radius. It converts that force to
 * spring compression spread over four springs, asks CarAxisInitializer for the matching body angle
 * and applies it as the local rotation. Speed comes from CarControllerMove and mass from the
 * Rigidbody.
 */
using UnityEngine;

[RequireComponent(typeof(CarAxisInitializer),
                  typeof(CarRotator),
                  typeof(CarControllerMove))]
public class CarDeclinationPhysics : MonoBehaviour {
	public GameObject CarBody;

    [Tooltip("kg/sm (force spring)")]
    public float GasSpringerK = 150;
    /// <summary>
    /// Converts kg per cm to newtons per metre, e.g. 150 × 100 × 9.8 = 147000.
    /// </summary>
    float gasSpringerStiffness { get { return GasSpringerK * 100 * 9.8f; } }

    CarAxisInitializer carAxisInitializer;
    CarRotator carControllerRotate;
    CarControllerMove carControllerMove;

    private void Awake()
    {
        Helper.NullCheck(CarBody);

        carAxisInitializer = GetComponent<CarAxisInitializer>();
        carControllerRotate = GetComponent<CarRotator>();
        carControllerMove = GetComponent<CarControllerMove>();
    }

    void Start () {
    }

    public void UpdatePhysics(float angle)
    {
        var centrifugalForce = GetCentrifugalForce(angle);
        var sqeeze = GetSqueezeGasSpringer(centrifugalForce);

        var rotate = carAxisInitializer.GetAngleBody(sqeeze);

        Quaternion rot = Quaternion.Euler(0, 0, rotate);
        CarBody.transform.localRotation = rot;
    }

    public float GetCentrifugalForce(float angle) {
        // Divides by the turn radius, which is infinite at zero angle and yields zero force; a car
        // at rest has no radius and no force.
        if (carControllerMove.SpeedCurrent == 0)
            return 0;
        // Force is m·v²/r.
        return GetComponent<Rigidbody>().mass * carControllerMove.SpeedCurrent * carControllerMove.SpeedCurrent / GetRadiusCircle(angle);
    }

    public float GetRadianRotate(float angle)
    {
        return (Mathf.PI * angle) / 180f;
    }

    public float GetRadiusCircle(float angle)
    {
        // Radius is the arc length travelled this frame divided by the turn in radians, e.g. 20
        // m/s × 0.02 s = 0.4 m over 2° (0.0349 rad) ≈ 11.5 m.
        return carControllerMove.SpeedCurrent * Time.deltaTime / GetRadianRotate(angle);
    }

    public float GetSqueezeGasSpringer(float forse)
    {
        // The load is shared by four springs, e.g. 5880 N / (147000 × 4) = 0.01 m. A positive
        // result reaches GetAngleBody as a positive springDelta.
        return forse / (gasSpringerStiffness * 4);
    }
}
