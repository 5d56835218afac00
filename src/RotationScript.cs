/*
 * Moves its object forward each frame at speedFactor scaled by an eased torque multiplier, and
 * yaws it by the steer axis that UpdateAxisSteer feeds. Full steer lock tilts the carBody child
 * and trims speed. Contact with Car-tagged objects or children of Pavement drives the multiplier
 * quickly toward zero until the contact ends.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour
{
    // singleton instance
    public static RotationScript instance;

    public Transform carBody;
    public bool canRotate = false;

    public float speedFactor = 15f;
    public float rotSpeed = 100f;

    private float torqueMagnitude = 1f;
    private Quaternion targetRotation;

    public float deacclerationFactor = 0.85f;
    private float reducedTorqueFactor = 2f;
    private float reducedTorque;
    public float actualSpeed;

    private float steerAxis;
    public string steerAxisName = "Horizontal";

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start ()
    {
        targetRotation = Quaternion.identity;

        reducedTorque = 1f;
    }

    void Update ()
    {
        float adjustedSteerAxis = steerAxis * Time.deltaTime * rotSpeed;

        // Eases toward reducedTorque. At 60 fps with factor 8 and target 0, one frame takes the
        // multiplier from 1 to about 0.87, so speed falls from 15 to about 13.
        torqueMagnitude = Mathf.Lerp(torqueMagnitude, reducedTorque, Time.deltaTime * reducedTorqueFactor);

        actualSpeed = speedFactor * torqueMagnitude;

        transform.Translate(Vector3.forward * Time.deltaTime * actualSpeed);

        transform.Rotate(0f, adjustedSteerAxis, 0f);

        if (!canRotate)
        {
            // Exact ±1 is reachable because MoveTowards in UpdateAxisSteer clamps to its target.
            // At full lock the body yaws 30° and rolls 15° toward the turn, and the speed target
            // drops to 0.85, giving 12.75.
            if (steerAxis == 1f || steerAxis == -1f)
            {
                targetRotation = Quaternion.Euler(0f, 30f * steerAxis, steerAxis * 15f);

                reducedTorque = deacclerationFactor;

                canRotate = true;
            }
        }

        if (canRotate)
        {
            // Any value short of full lock undoes the tilt and restores full speed.
            if (steerAxis != 1f && steerAxis != -1f)
            {
                targetRotation = Quaternion.identity;

                reducedTorque = 1f;

                canRotate = false;
            }
        }

        carBody.localRotation = Quaternion.Slerp(carBody.localRotation, targetRotation, Time.deltaTime * 5.0f);
    }

    void OnCollisionEnter(Collision mCollision)
    {
        if (mCollision.transform.CompareTag("Car"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8f;
        }
        else if (mCollision.transform.parent != null && mCollision.transform.parent.name.Equals("Pavement"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8f;
        }
    }

    void OnCollisionExit(Collision mCollision)
    {
        if (mCollision.transform.CompareTag("Car"))
        {
            reducedTorque = 1f;
            // After the first contact ends, the easing rate stays 1.5 rather than the initial 2.
            reducedTorqueFactor = 1.5f;
        }
        else if (mCollision.transform.parent != null && mCollision.transform.parent.name.Equals("Pavement"))
        {
            reducedTorque = 1f;
            reducedTorqueFactor = 1.5f;
        }
    }

    void OnCollisionStay(Collision mCollision)
    {
        if (mCollision.transform.CompareTag("Car"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8f;
        }
        else if (mCollision.transform.parent != null && mCollision.transform.parent.name.Equals("Pavement"))
        {
            reducedTorque = 0f;
            reducedTorqueFactor = 8f;
        }
    }

    internal void UpdateAxisSteer(int target)
    {
        // Steps 5 units per second toward target, so going from 0 to full lock takes 0.2 s of
        // per-frame calls.
        steerAxis = Mathf.MoveTowards(steerAxis, target, 5f * Time.deltaTime);
    }

    internal void ResetSteer()
    {
        steerAxis = 0f;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
