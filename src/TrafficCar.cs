/*
 * Drives an AI car at constant EnginePower every physics step. In Awake it turns the car around
 * when it is not forward-facing and picks its front collider. Every tick of timerCheck it casts a
 * ray ahead from the front to find the nearest obstacle.
 */
using System.Linq;
using UnityEngine;

public class TrafficCar : ServicesProviderRace
{
    public float EnginePower = 10f;
    public GameObject LineLight;
    public bool Isforward = true;
    public Transform CarTransform;

    private Transform forwardCollider;
    private Timer timerCheck;
    private WheelsPhysics carController;

    private Vector3 forwardPosition {
        get {
            // Height is fixed at 1 so the ray runs level above the road.
            return new Vector3(forwardCollider.transform.position.x, 1f, forwardCollider.transform.position.z);
        }
    }
    
    private void Awake()
    {
        Helper.NullCheck(LineLight);
        carController = GetComponent<WheelsPhysics>();
        timerCheck = new Timer(0.1f);

        CarTransform = transform;
        // Isforward is read only here, so spawners must set it before Instantiate.
        if (!Isforward)
            transform.Rotate(0, 180, 0);

        // The BoxCollider nearest a point 100 units ahead is the frontmost one. First throws if
        // the car has no BoxCollider.
        forwardCollider = transform.GetComponentsInChildren<BoxCollider>().OrderBy(x => Vector3.Distance(x.transform.position, transform.position + transform.forward * 100)).First().transform;
    }


    private void FixedUpdate()
    {
        carController.Move(EnginePower, EnginePower, 0);
    }

    private void Update()
    {
        if (timerCheck.IsReset())
        {
            var nearestObstacle = GetNearestObstacle();
            if (nearestObstacle != null)
            {
                var obstacleCar = nearestObstacle.transform.root.GetComponent<TrafficCar>();
                // Only a hit whose root has a TrafficCar, and whose collider lies within 3 units
                // of the front point, counts.
                if (obstacleCar != null && Vector3.Distance(nearestObstacle.transform.position, forwardPosition) < 3)
                {
                    var carRoot = nearestObstacle.transform.root;
                    var obstacleSpeed = carRoot.GetComponent<WheelsPhysics>().Rigidbody.velocity;
                    var obstacleSpeedLocal = carRoot.transform.InverseTransformDirection(obstacleSpeed);
                }
            }
        }
    }

    public void EnableLights(bool isEnable)
    {
        LineLight.SetActive(isEnable);
    }

    public void Kill()
    {
        CarTransform = null;
        // Destroy takes effect at the end of the frame, and CarTransform is cleared at once.
        Destroy(gameObject);
    }
    
    private GameObject GetNearestObstacle()
    {
        // Ray normalizes its direction and Raycast is given no distance, so the 4 does not limit
        // the range.
        Ray ray = new Ray(forwardPosition, transform.forward * 4);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
}
