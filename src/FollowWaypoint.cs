/*
 * Feeds the car controller on the same object a chain of VehicleWaypoint targets. Each frame it
 * aims the car at the current waypoint and sets the target speed to 20 times the waypoint's speed.
 * Once close enough, it advances to nextPoint. A missing point sets the target speed to 0, which
 * halts the car's driving logic. Nothing changes while the car reports stopCar.
 */
using UnityEngine;

/// <summary>
/// Control Traffic Car depend on waypoints
/// </summary>
public class FollowWaypoint : MonoBehaviour
{
    public VehicleWaypoint currentTargetPoint;
    public FakeCarControlScriptVelocityBased car;
    Transform myTransform;
    public Transform[] wheels;
    float fakeRotation;
    public float deltaRotation = 5.0f;

    // Use this for initialization
    void Start()
    {
        car = GetComponent<FakeCarControlScriptVelocityBased>();
        myTransform = transform;
        car.targetSpeed = car.maxSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if(car.stopCar)
        {
            return;
        }
        if (currentTargetPoint == null)
        {
            car.targetSpeed = 0;
            return;
        }
        float sqrD = (currentTargetPoint.transform.position - myTransform.position).sqrMagnitude;
        car.targetPointChase = currentTargetPoint.transform.position;
        car.targetSpeed = currentTargetPoint.speed * 20;
        // Compares squared distances: radius × radius × 4 is (2 × radius)², so a radius of 5
        // advances within 10 units.
        if (sqrD < currentTargetPoint.radius * currentTargetPoint.radius * 4f)
        {
            currentTargetPoint = currentTargetPoint.nextPoint;
            if (currentTargetPoint == null)
            {
                car.targetSpeed = 0;
                return;
            }
        }
    }

    //Control Car Rotate
    Quaternion GetRotation()
    {
        // Flattening to the ground plane keeps the look rotation level.
        Vector3 relative = (currentTargetPoint.transform.position - myTransform.position);
        relative.y = 0;
        return Quaternion.LookRotation(relative);
    }

    Quaternion WheelRotation(Transform mWheel)
    {
        Vector3 relative = (currentTargetPoint.transform.position - mWheel.position);
        relative.y = 0;
        return Quaternion.LookRotation(relative, GlobalControl.worldUpDir);
    }
}
