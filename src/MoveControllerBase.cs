/*
 * Base class for forward drive. Every FixedUpdate it passes an acceleration to WheelsPhysics.Move.
 * The acceleration comes from the subclass's default value and tapers as speed nears the top
 * speed. Update drops TimeLockY once it expires and times how long the car takes to reach 100
 * km/h, logging that once.
 */
using UnityEngine;

public abstract class MoveControllerBase : ServicesProviderRace
{
    float time;
    bool collide;
    WheelsPhysics carControllerPhysics;
    protected abstract float GetDefaultAcceleration();
    public float KAcceleration = 1;
    protected Timer TimeLockY = new Timer(0.2f);
    Rigidbody _rigidBody;

    public float SpeedCurrent { get { return this.Rigidbody.velocity.magnitude; } }

    bool logSHowed = false;

    protected Rigidbody Rigidbody { get { return GetRigidBody(); } }
    
    private void Update()
    {
        if (TimeLockY != null && TimeLockY.IsExpired())
        {
            TimeLockY = null;
        }

        if (!this.logSHowed)
        {
            if (Helper.M_SToKm_H(this.SpeedCurrent) >= 100)
            {
                logSHowed = true;
                Debug.Log(time + " " + name + " " + GetDefaultAcceleration());
            }
            else
            {
                // Time accumulates only until the 100 km/h log has been written.
                time += Time.deltaTime;
            }
        }
    }

    private void FixedUpdate()
    {
        if (carControllerPhysics == null)
        {
            // Looked up lazily on the first physics step, and reused from then on.
            carControllerPhysics = GetComponent<WheelsPhysics>();
        }

        var acceleration = GetAcceleration();

        // The footbrake argument of 1 is clamped to [−1, 0] and negated inside Move, so it arrives
        // as 0 and no braking is applied.
        carControllerPhysics.Move(acceleration * 3, 1, 0);
    }

    private float GetAcceleration()
    {
        var maxSpeed = carControllerPhysics.M_Topspeed;
        var defaultAcceleration = GetDefaultAcceleration();

        // The taper follows speed ratio to the power 1.5, e.g. a default of 10 at a ratio of 0.25
        // gives 10 × (1 − 0.125) = 8.75. It reaches zero at top speed and turns negative above it.
        var acceleration = defaultAcceleration * (1 - Mathf.Pow(SpeedCurrent / maxSpeed, 1.5f));

        return acceleration;
    }

    Rigidbody GetRigidBody()
    {
        if (_rigidBody == null)
        {
            this._rigidBody = GetComponent<Rigidbody>();
        }

        return this._rigidBody;
    }
}
