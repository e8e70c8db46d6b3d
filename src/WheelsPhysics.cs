/*
 * Drives a car through four WheelColliders. Indices 0 and 1 are the steered front wheels and 2 and
 * 3 are the rear wheels. Start sets forward friction stiffness and the centre of mass, then
 * launches the car at StartSpeed. Each Move call realigns velocity with the heading, applies
 * torque from m_CurrentTorque, caps speed and adds downforce. Traction control then adjusts
 * m_CurrentTorque for the next call, so the accel argument only sets the size of that step, not
 * the torque itself.
 */
using System.Linq;
using UnityEngine;

public class WheelsPhysics : ServicesProviderRace
{
    public float StiffnessWeels = 1f;
    private float Acceleration;
    /// <summary>
    /// Multiplied by accel in Move to give Acceleration, the per-call torque step.
    /// </summary>
    private float AccelerationTorqueMax = 30;
    [SerializeField]
    public float M_Topspeed = 200;
    [SerializeField]
    private CarDriveType m_CarDriveType = CarDriveType.FourWheelDrive;
    [SerializeField]
    private float m_Downforce = 100f;
    [SerializeField]
    public WheelCollider[] M_WheelColliders = new WheelCollider[4];
    public float StartSpeed;
    [SerializeField]
    public float m_SlipLimit;
    [SerializeField]
    private Vector3 m_CentreOfMassOffset;
    [SerializeField]
    private float m_MaximumSteerAngle;
    [Range(0, 1)]
    [SerializeField]
    private float m_SteerHelper; // 0-1, larger values imply more turning help
    [Range(0, 1)]
    [SerializeField]
    private float m_TractionControl; // 0-1, larger values imply more traction control
    [SerializeField]
    private float m_FullTorqueOverAllWheels;
    [SerializeField]
    private float m_ReverseTorque;
    [SerializeField]
    private float m_MaxHandbrakeTorque;
    [SerializeField]
    private SpeedType m_SpeedType;
    [SerializeField]
    private float m_BrakeTorque;

    private Vector3 m_Prevpos, m_Pos;
    private float m_SteerAngle;
    private float m_OldRotation;
    private float m_CurrentTorque;
    private Rigidbody m_Rigidbody_holder;
    private const float k_ReversingThreshold = 0.01f;

    private float slipTime;
    private float accelerateTime;
    private float max;

    public Rigidbody Rigidbody { get { return GetRigidBody(); } }
    public bool Skidding { get; private set; }
    public float BrakeInput { get; private set; }
    public float CurrentSteerAngle { get { return m_SteerAngle; } }
    /// <summary>
    /// Converts m/s to mph, whatever m_SpeedType is set to.
    /// </summary>
    public float CurrentSpeed { get { return Rigidbody.velocity.magnitude * 2.23693629f; } }
    public float MaxSpeed { get { return M_Topspeed; } }
    public float AccelInput { get; private set; }

    // Use this for initialization
    private void Start()
    {
        M_WheelColliders.ToList().ForEach(x => {
            // WheelFrictionCurve is a struct, so it is copied, changed and assigned back for the
            // change to reach the collider.
            WheelFrictionCurve forwardCurve = x.forwardFriction;
            forwardCurve.stiffness = this.StiffnessWeels;
            x.forwardFriction = forwardCurve;
        });

        M_WheelColliders[0].attachedRigidbody.centerOfMass = m_CentreOfMassOffset;

        // Replaces any inspector value for the handbrake torque.
        m_MaxHandbrakeTorque = float.MaxValue;

        // StartSpeed is given in km/h and applied to every rigidbody under this object.
        this.ForceSpeed(transform.forward * Helper.Km_HToM_S(StartSpeed));
    }

    public void ForceSpeedForward(float speedZ)
    {
        // Works in local space so only the forward component changes, e.g. local (1, 0, 10) with
        // speedZ 20 becomes (1, 0, 20).
        var velocity = transform.InverseTransformDirection(Rigidbody.velocity);
        Vector3 velocityNew = transform.TransformDirection(new Vector3(velocity.x, velocity.y, speedZ));
        ForceSpeed(velocityNew);
    }

    private void ForceSpeed(Vector3 speed)
    {
        foreach (var rb in transform.GetComponentsInChildren<Rigidbody>())
        {
            rb.velocity = speed;
        }
    }

    private Rigidbody GetRigidBody()
    {
        if (this.m_Rigidbody_holder == null)
        {
            this.m_Rigidbody_holder = this.GetComponent<Rigidbody>();
        }

        return m_Rigidbody_holder;
    }

    public void Steering(float angle)
    {
        m_SteerAngle = angle;
        // Only colliders 0 and 1 steer.
        M_WheelColliders[0].steerAngle = m_SteerAngle;
        M_WheelColliders[1].steerAngle = m_SteerAngle;
    }

    public void Move(float accel, float footbrake, float handbrake)
    {
        // AccelInput is set to 1 on every call; the accel argument reaches only Acceleration.
        this.AccelInput = Mathf.Clamp(1, 0, 1);
        // A negative footbrake becomes a positive brake amount and a positive one becomes 0, e.g.
        // −0.5 gives 0.5 and 1 gives 0.
        this.BrakeInput = footbrake = -1 * Mathf.Clamp(footbrake, -1, 0);
        handbrake = Mathf.Clamp(handbrake, 0, 1);

        // For example, accel 26.25 from MoveControllerBase (8.75 × 3) gives a step of 787.5.
        this.Acceleration = this.AccelerationTorqueMax * accel;

        SteerHelper();
        // Speed is passed as 1, so each driven wheel gets its plain share of m_CurrentTorque.
        ApplyDrive(1, footbrake);
        CapSpeed();

        if (handbrake > 0f)
        {
            float hbTorque = handbrake * m_MaxHandbrakeTorque;
        }

        AddDownForce();
        // Runs last, so its torque change is applied by ApplyDrive on the next call.
        TractionControl();
    }

    private void CapSpeed()
    {
        float speed = Rigidbody.velocity.magnitude;
        // Any other SpeedType leaves speed uncapped.
        switch (m_SpeedType)
        {
            case SpeedType.MPH:

                speed *= 2.23693629f;
                if (speed > M_Topspeed)
                    Rigidbody.velocity = (M_Topspeed / 2.23693629f) * Rigidbody.velocity.normalized;
                break;

            case SpeedType.KPH:
                speed *= 3.6f;
                if (speed > M_Topspeed)
                    Rigidbody.velocity = (M_Topspeed / 3.6f) * Rigidbody.velocity.normalized;
                break;
        }
    }


    private void ApplyDrive(float speed, float footbrake)
    {

        float thrustTorque;
        // Wheels the drive type leaves out keep no reverse torque from an earlier brake.
        for (int i = 0; i < 4; i++)
        {
            M_WheelColliders[i].motorTorque = 0f;
        }
        switch (m_CarDriveType)
        {
            case CarDriveType.FourWheelDrive:
                // For example, 400 total torque gives 100 to each wheel.
                thrustTorque = speed * (m_CurrentTorque / 4f);
                for (int i = 0; i < 4; i++)
                {
                    M_WheelColliders[i].motorTorque = thrustTorque;
                }
                break;

            case CarDriveType.FrontWheelDrive:
                thrustTorque = speed * (m_CurrentTorque / 2f);
                M_WheelColliders[0].motorTorque = M_WheelColliders[1].motorTorque = thrustTorque;
                break;

            case CarDriveType.RearWheelDrive:
                thrustTorque = speed * (m_CurrentTorque / 2f);
                M_WheelColliders[2].motorTorque = M_WheelColliders[3].motorTorque = thrustTorque;
                break;
        }

        for (int i = 0; i < 4; i++)
        {
            // Above 5 mph and within 50° of facing, the footbrake applies brake torque. Otherwise
            // a positive footbrake releases the brakes and drives in reverse.
            if (CurrentSpeed > 5 && Vector3.Angle(transform.forward, Rigidbody.velocity) < 50f)
            {
                M_WheelColliders[i].brakeTorque = m_BrakeTorque * footbrake;
            }
            else if (footbrake > 0)
            {
                M_WheelColliders[i].brakeTorque = 0f;
                M_WheelColliders[i].motorTorque = -m_ReverseTorque * footbrake;
            }
        }
    }

    private void SteerHelper()
    {
        for (int i = 0; i < 4; i++)
        {
            WheelHit wheelhit;
            M_WheelColliders[i].GetGroundHit(out wheelhit);
            if (wheelhit.normal == Vector3.zero)
                return; // wheels arent on the ground so dont realign the rigidbody velocity
        }

        // this if is needed to avoid gimbal lock problems that will make the car suddenly shift direction
        if (Mathf.Abs(m_OldRotation - transform.eulerAngles.y) < 10f)
        {
            // Rotates velocity by a share of this step's yaw change, e.g. m_SteerHelper 0.5 and a
            // 4° turn rotate it by 2°.
            var turnadjust = (transform.eulerAngles.y - m_OldRotation) * m_SteerHelper;
            Quaternion velRotation = Quaternion.AngleAxis(turnadjust, Vector3.up);
            Rigidbody.velocity = velRotation * Rigidbody.velocity;
        }
        // Not reached after the airborne return above, so m_OldRotation keeps its earlier value
        // while any wheel is off the ground.
        m_OldRotation = transform.eulerAngles.y;
    }

    // this is used to add more grip in relation to speed
    private void AddDownForce()
    {
        // Grows with speed, e.g. 100 × 20 m/s = 2000 N along the car's down direction.
        M_WheelColliders[0].attachedRigidbody.AddForce(-transform.up * m_Downforce *
                                                     M_WheelColliders[0].attachedRigidbody.velocity.magnitude);
    }

    // crude traction control that reduces the power to wheel if the car is wheel spinning too much
    private void TractionControl()
    {
        WheelHit wheelHit;
        switch (m_CarDriveType)
        {
            case CarDriveType.FourWheelDrive:
                // loop through all wheels
                for (int i = 0; i < 4; i++)
                {
                    M_WheelColliders[i].GetGroundHit(out wheelHit);

                    // With four-wheel drive this runs four times per call, so a call with no slip
                    // adds four steps of torque.
                    AdjustTorque(wheelHit.forwardSlip);
                }
                break;

            case CarDriveType.RearWheelDrive:
                M_WheelColliders[2].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);

                M_WheelColliders[3].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);
                break;

            case CarDriveType.FrontWheelDrive:
                M_WheelColliders[0].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);

                M_WheelColliders[1].GetGroundHit(out wheelHit);
                AdjustTorque(wheelHit.forwardSlip);
                break;
        }
    }


    /// <summary>
    /// Called once per driven wheel per step: slip at or above the limit removes a quarter
    /// increment, otherwise a full increment is added, up to m_FullTorqueOverAllWheels.
    /// </summary>
    private void AdjustTorque(float forwardSlip)
    {
        // Once torque is negative, the slip branch is skipped and torque only grows.
        if (forwardSlip >= this.m_SlipLimit && m_CurrentTorque >= 0)
        {
            slipTime += Time.deltaTime;
            // A slipping wheel removes a quarter step, e.g. Acceleration 30 removes 7.5.
            m_CurrentTorque -= this.Acceleration / 4;
        }
        else
        {
            accelerateTime += Time.deltaTime;
            m_CurrentTorque += this.Acceleration;
            if (m_CurrentTorque > m_FullTorqueOverAllWheels)
            {
                // Torque never exceeds m_FullTorqueOverAllWheels.
                m_CurrentTorque = m_FullTorqueOverAllWheels;
            }
        }

        // slipTime starts at zero, so this ratio is infinite until the first slipping step.
        var k = accelerateTime / slipTime;
        if (k > max && k < 0.5f)
        {
            max = k;
        }
    }
}
