/*
 * Turns a spring compression into a body-roll angle using a triangle model of the suspension.
 * Awake places a CenterWheels object halfway between the two rear wheels and stores alpha, the
 * angle at the pivot built from half the rear track and the spring length. It also caches
 * maxAngle, the triangle angle at zero compression. GetAngleBody subtracts the angle for a given
 * compression from that cached value, so a delta of zero gives zero roll while the geometry is
 * unchanged. Awake must run before GetAngleBody, because alpha and maxAngle start at zero.
 */
using UnityEngine;

public class CarAxisInitializer : MonoBehaviour {
    public float testDelta;
    public MeshFilter WheelRR;
    public MeshFilter WheelRL;
    public MeshFilter WheelFR;
    public MeshFilter WheelFL;

    public float MaxPercentSqeezeSpring = 0.6f;

    [Tooltip("lenght extra springer excluding wheel radius")]
    public float ExtraGasSpringerLenght = 0.3f;
    /// <summary>
    /// Spring length is the wheel radius plus the extra length, e.g. 0.4 + 0.3 = 0.7.
    /// </summary>
    public float GasSpringerLenght { get { return WheelRadius + ExtraGasSpringerLenght; } }
    public Vector3 PivotCarBody { get { return CenterWheels.transform.position + Vector3.up * GasSpringerLenght; } }

    public GameObject CenterWheels { get; private set; }
    /// <summary>
    /// Half the mesh's height.
    /// </summary>
    public float WheelRadius { get { return WheelRR.mesh.bounds.extents.y; } }
    /// <summary>
    /// Distance from the pivot above CenterWheels to the rear-right wheel, recomputed from the
    /// current transforms on every read.
    /// </summary>
    float c { get { return Vector3.Distance(PivotCarBody, WheelRR.transform.position); } }

    private float alpha;
    private float maxAngle;

    // Use this for initialization
    void Awake () {
        Helper.NullCheck(WheelRR);
        Helper.NullCheck(WheelRL);
        Helper.NullCheck(WheelFR);
        Helper.NullCheck(WheelFL);

        // Midpoint of the two rear wheels: the start plus half the vector to the other wheel.
        Vector3 center = WheelRR.transform.position + (WheelRL.transform.position - WheelRR.transform.position)/2;
        CenterWheels = new GameObject();
        CenterWheels.transform.parent = transform;
        CenterWheels.transform.position = center;

        float h = GasSpringerLenght;
        float B = Vector3.Distance(WheelRR.transform.position, WheelRL.transform.position) / 2;

        // Angle at the pivot, in degrees, between the vertical spring and the line to a rear
        // wheel, e.g. B 0.8 and h 0.7 give atan(1.143) ≈ 48.8°.
        alpha = Mathf.Rad2Deg * Mathf.Atan(B / h);

        this.maxAngle = GetAngleBodyAndTopGasSpringer(0f);
    }

    /// <param name="springDelta">
    /// <0 сжать 
    /// >0 разжать
    /// </param>
    /// <returns></returns>
    public float GetAngleBody(float springDelta)
    {
        return this.maxAngle - GetAngleBodyAndTopGasSpringer(springDelta);
    }
    
    /// <param name="springDelta">
    /// <0 сжать 
    /// >0 разжать
    /// </param>
    private float GetAngleBodyAndTopGasSpringer(float springDelta)
    {
        var maxSqeeze = GasSpringerLenght * MaxPercentSqeezeSpring;
        // Compression is limited to a share of the spring length, e.g. 0.7 × 0.6 bounds
        // springDelta to ±0.42.
        springDelta = Mathf.Clamp(springDelta, -maxSqeeze, maxSqeeze);
        var h1 = GasSpringerLenght - springDelta;
        var b = GetB(h1);
        // Law of cosines gives the angle opposite h1, which lies between sides b and c.
        return Mathf.Rad2Deg * Mathf.Acos((b * b + c * c - h1 * h1) / (2 * b * c)); // угол кузова, теорема конусов
    }

    /// <param name="springHeight"> сжимаем пружину</param>
    float GetB(float springHeight)
    {
        // Law of cosines: the side opposite alpha in a triangle whose other two sides are
        // springHeight and c.
        return Mathf.Sqrt(springHeight * springHeight + c * c - 2 * springHeight * c * Mathf.Cos(alpha * Mathf.Deg2Rad));
    }

    private void Update()
    {
        Debug.DrawRay(this.PivotCarBody, transform.right * 10);
    }
}
