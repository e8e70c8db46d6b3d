/*
 * Car-specific move controller. Start copies the car's top speed from settings into WheelsPhysics
 * and raises it by 20% when the DoubleSpeedBeforeRace bonus is active. It also supplies the
 * per-car acceleration that the base class reads every physics step. After a finished
 * continue-after-crash ad, it sets the car's rotation and drops it to height zero.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class CarControllerMove : MoveControllerBase, IEventHandler
{
    CarDeclinationPhysics carDeclinationPhysics;
    CarAxisInitializer carAxisInitializer;
    CarInfo carInfo;
    WheelsPhysics wheelsPhysics;

    void Start()
    {
        this.EventSystemCommon.Registrate(this);

        carInfo = GetComponent<CarInfo>();
        carAxisInitializer = GetComponent<CarAxisInitializer>();
        wheelsPhysics = GetComponent<WheelsPhysics>();
        carDeclinationPhysics = GetComponent<CarDeclinationPhysics>();
        var maxSpeed = (float)SettingsHolder.Settings["cars"]["speed"][carInfo.Name];

        wheelsPhysics.M_Topspeed = maxSpeed;
        if (this.BonusesAds.IsHasBonus(AdsType.DoubleSpeedBeforeRace))
        {
            // For example, a top speed of 200 becomes 240.
            wheelsPhysics.M_Topspeed *= 1.2f;
        }
    }

    public void EventHandler(IEvent gameEvent)
    {
        if (gameEvent is ContinueRaceAfterCrashAdsResultEvent)
        {
            var result = (gameEvent as ContinueRaceAfterCrashAdsResultEvent).Result;
            if (result == ShowResult.Finished)
            {
                transform.rotation = new Quaternion();
                // Keeps x and z so the car resumes where it crashed, only at height zero.
                transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
                this.wheelsPhysics.Rigidbody.isKinematic = true;
                this.wheelsPhysics.Rigidbody.isKinematic = false;                
            }
        }
    }

    protected override float GetDefaultAcceleration()
    {
        // Read from settings on each call, which the base class makes once per FixedUpdate.
        return (float)SettingsHolder.Settings["cars"]["acceleration"][carInfo.Name];
    }
}
