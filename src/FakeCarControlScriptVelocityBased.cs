/*
 * Drives a physics car by writing its Rigidbody velocity and yaw rate directly, not by applying
 * forces. FixedUpdate puts the car to sleep when it is far from HeroCarProperty.instance.
 * Otherwise it runs its logic on one physics step in three: it eases the speed toward a desired
 * value and turns toward targetPointChase, or circles while STOP_ACCELERATION is set.
 * FollowWaypoint supplies targetSpeed and targetPointChase. OnCollisionEnter can start a
 * hitCounter countdown that replaces normal driving until it runs out. A quad shown by
 * ActivateAbuse faces the main camera and hides itself two seconds later.
 */
using UnityEngine;
public class FakeCarControlScriptVelocityBased : MonoBehaviour
{
    [Header("Body Transform")]
    public Transform carBody;
    [Header("Speed Variables")]
    public float maxSpeed = 15.0f;
    public float currentSpeed = 0;
    public float targetSpeed;
    public float accleration = 1.0f;
    float startHealth;
    [Header("Wheel")]
    public GameObject[] wheel;
    public float rotSpeed = 100.0f;
    float reducedTorque;    //To reduce the value that applied effect on wheel
    float steerAxisValue;       //Input value to control wheel
    public float steer;
    public float deacclerationFactor = 0.85f;       //Factor to deaccelreate car
    [Header("Health")]
    public float healthCar = 5;
    float reducedTorqueFactor = 2.0f;
    float torqueMagnitude = 1;
    private Transform myTransform;
    Quaternion targetRotation;
	public Rigidbody rb;
    public bool collisionHappened;
    public Vector3 targetPointChase = new Vector3(0, 0, 0);
    public bool chaseTurnDirectionClockWise;
    public bool playOnStart = true;
    public bool STOP_ACCELERATION;
    public int startCounter;
    /// <summary>
    /// Shared by every car and compared against a squared horizontal distance, so 100000 means
    /// roughly 316 units.
    /// </summary>
    public static int distanceFromHeroCarToStop = 100000;
    public static int side;
    public int hitCounter;
    public int hitPosition;
    public int counterFixedUpadte;
    public GameObject abuseQuad;
    void Awake()
    {
    }
    void Start()
    {
        myTransform = transform;
        targetRotation = Quaternion.identity;
        reducedTorque = 1f;
        rb = gameObject.GetComponent<Rigidbody>();
        targetSpeed = maxSpeed;
        // side is static, so successive cars get hitPosition 0, 1, 2, 3, 0 and so on, in the order
        // their Start runs.
        hitPosition = side % 4;
        side++;
        if(abuseQuad == null)
        {
            // When abuseQuad is not assigned, the object needs a child named Quad, or this line
            // throws.
            abuseQuad = gameObject.transform.Find("Quad").gameObject;
        }
        startHealth = healthCar;
        // A random start phase spreads the one-in-three processing (see the modulo check below)
        // across different physics steps for different cars.
        counterFixedUpadte = Random.Range(0, 20);
        DeactivateAbuse();
    }
    public bool stopCar;
    void Update()
    {
        if(abuseQuad.activeSelf)
        {
            abuseQuad.transform.LookAt(Camera.main.transform.position);
        }
    }
    void FixedUpdate()
    {
        if (!playOnStart)
        {
            return;
        }

        // A zero target leaves the car entirely to physics; FollowWaypoint sets zero when the path
        // ends.
        if (targetSpeed == 0)
        {
            return;
        }
        currentSpeed = rb.velocity.magnitude;
        if (HeroCarProperty.instance)
        {
            var toHeroCar = HeroCarProperty.instance.transform.position - myTransform.position;
            toHeroCar.y = 0;
            // Beyond the threshold the car is frozen and put to sleep; once asleep, later steps
            // return at once without touching it.
            if (toHeroCar.sqrMagnitude > distanceFromHeroCarToStop)
            {
                stopCar = true; 
                if (rb.IsSleeping())
                {
                    return;
                }
                if (currentSpeed != 0)
                {
                    rb.velocity = new Vector3(0, 0, 0);
                }
                if (rb.angularVelocity.sqrMagnitude != 0)
                {
                    rb.angularVelocity = new Vector3(0, 0, 0);
                }
                rb.Sleep();
                return;
            }
            stopCar = false;
        }
        // The counter is tested before it increments, so logic runs when it was 0, 3, 6 and so on.
        // When it reaches 360 on a skipped step it resets to 0, and 0 runs next.
        if (counterFixedUpadte++ % 3 != 0)
        {
            if (counterFixedUpadte >= 360)
            {
                counterFixedUpadte = 0;
            }
            return;
        }
        // Keeps the car upright while preserving its yaw.
        if (transform.eulerAngles.x != 0 || transform.eulerAngles.z != 0)
        {
           transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
        if (rb.transform.rotation.x != 0 || rb.transform.rotation.z != 0)
        {
            rb.transform.Rotate(new Vector3( - rb.transform.rotation.x, 0, - rb.transform.rotation.z));
        }
        currentSpeed = rb.velocity.magnitude;
        float defspeed = currentSpeed;
        // The desired speed is targetSpeed, or a third of it while STOP_ACCELERATION is set; for
        // example, 15 becomes 5.
        if (currentSpeed != (STOP_ACCELERATION ? targetSpeed / 3 : targetSpeed))
        {
            if ((STOP_ACCELERATION ? targetSpeed /3 : targetSpeed) > currentSpeed)
            {
                // Acceleration creeps up by 0.005 but is held within 0.5 to 5, so speed rises by
                // at least 0.5 per processed step and stops at the desired value. For example, at
                // speed 4 with a desired 5, one step gives 4.5.
                accleration += 0.005f;
                if (accleration < 0.5f)
                {
                    accleration = 0.5f;
                }
                else if (accleration > 5)
                {
                    accleration = 5;
                }
                currentSpeed += accleration;
                if (currentSpeed > (STOP_ACCELERATION ? targetSpeed/ 3 : targetSpeed))
                {
                    currentSpeed = STOP_ACCELERATION ? targetSpeed / 3: targetSpeed;
                }
            }
            else if ((STOP_ACCELERATION? targetSpeed / 3 : targetSpeed) < currentSpeed)
            {
                // Any positive acceleration is first forced to 0. The deceleration then grows by
                // 0.0015 per processed step, down to a limit of -1, and the speed never drops
                // below the desired value.
                accleration -= 0.0015f;
                if (accleration > 0)
                {
                    accleration = 0;
                }
                else if (accleration < -1)
                {
                    accleration = -1;
                }
                currentSpeed += accleration;
                if (currentSpeed < (STOP_ACCELERATION ? targetSpeed / 3 : targetSpeed))
                {
                    currentSpeed = STOP_ACCELERATION ? targetSpeed / 3 : targetSpeed;
                }
            }
        }
        // Normal driving runs only while no post-collision countdown is active.
        if (hitCounter <= 0)
        {
            // Drives along the facing direction and never lets the car gain upward speed; the
            // write is skipped only when the car already moves so.
            Vector3 driveVelocity = new Vector3(transform.forward.normalized.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * currentSpeed);
            if (rb.velocity != driveVelocity)
            {
                rb.velocity = driveVelocity;
            }
            if(!STOP_ACCELERATION)
            {
                Vector3 targetDir = targetPointChase - myTransform.position;
                targetDir.y = 0;
                Vector3 forward = transform.forward;
                forward.y = 0;
                // After circling ends, startCounter (set to 20) delays steering for 20 processed
                // steps, which is about 60 physics steps.
                if (startCounter <= 0)
                {
                    if (targetDir.normalized != forward.normalized)
                    {
                        // The y of the cross product is positive or negative depending on which
                        // side the target lies, and its size is the sine of the angle. Clamping it
                        // to at least 0.1 either way keeps small errors turning, so the yaw rate
                        // is between 0.6 and 6. A target 30 degrees off gives 0.5, so the
                        // magnitude is 3. A target exactly behind gives 0 and turns one way at
                        // 0.6.
                        float rotationStrength = Vector3.Cross(targetDir.normalized, forward.normalized).y;
                        if (rotationStrength > 0)
                        {
                            if (rotationStrength < 0.1f)
                            {
                                rotationStrength = 0.1f;
                            }
                        }
                        else
                        {
                            if (rotationStrength > -0.1f)
                            {
                                rotationStrength = -0.1f;
                            }
                        }


                        rb.angularVelocity = new Vector3(0, rotationStrength * -6f, 0);
                    }
                    else
                    {
                        // Facing the target exactly stops the turn.
                        rb.angularVelocity = new Vector3(0, 0, 0);
                        startCounter = 0;
                    }
                }
                else
                {
                    startCounter--;
                    if (startCounter <= 0)
                    {
                        startCounter = 0;
                    }
                }
            }
            else
            {
                startCounter = 20;
                if (!chaseTurnDirectionClockWise)
                {
                    // The circling yaw rate scales with speed; speed 5 with maxSpeed 15 gives 6 ×
                    // (0.33 + 0.1) ≈ 2.6. When the speed before adjustment is under 0.5, it uses a
                    // fixed 3.
                    rb.angularVelocity = new Vector3(0, 6f * (defspeed >= 0.5f ? currentSpeed / maxSpeed + 0.1f : 0.5f), 0);
                }
                else
                {
                    rb.angularVelocity = new Vector3(0, -6f * (defspeed >= 0.5f ? currentSpeed / maxSpeed + 0.1f : 0.5f), 0);
                }
            }
            hitCounter = 0;
        }
        else
        {
            hitCounter--;
            // During the countdown, a car that has almost stopped backs away at 10 units per
            // second along its facing.
            if(defspeed <= 0.5f && targetSpeed != 0)
            {
                rb.velocity = new Vector3(transform.forward.normalized.x * -10, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * -10);
            }
            if (targetSpeed < 0)
            {
                rb.velocity = new Vector3(transform.forward.normalized.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * currentSpeed);
            }
            Vector3 df = rb.angularVelocity;
            df.Set(0, rb.angularVelocity.y, 0);
        }
    }
    private void OnCollisionEnter(Collision mCollision)
    {

        // A collision with no contact points is ignored.
        if (mCollision.contacts.Length <= 0)
        {
            return;
        }

        // Ground hits and contacts with trigger colliders are ignored.
        if (mCollision.gameObject.CompareTag("Ground") || mCollision.contacts[0].otherCollider.isTrigger)
        {
            return;
        }
      
        if (hitCounter <= 0)
        {
            // Turn direction comes from which side of the contact normal the chase point lies on.
            // It is chosen only when no countdown is running, so an active back-off keeps its
            // direction. Because Mathf.Sign(0) is 1, a zero cross product gives false.
            chaseTurnDirectionClockWise = !(Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, targetPointChase - transform.position).y) == 1);
        }
        {
            if (hitCounter <= 0)
            {
                if (STOP_ACCELERATION)
                {
                    // hitCounter drops only on processed steps, so 50 lasts about 150 physics
                    // steps.
                    hitCounter = 50;
                }
            }
        }
        // Hits from these cars cost one health and cancel the back-off, so driving resumes on the
        // next processed step.
        if (mCollision.gameObject.CompareTag("HeroCar") || mCollision.gameObject.CompareTag("PursuitCar") || mCollision.gameObject.CompareTag("Police"))
        {
            healthCar--;
            hitCounter = 0;
        }
    }
    internal void UpdateAxisSteer(int target)
    {
        // Moves at 5 units per second, so going from 0 to 1 takes 0.2 seconds.
        steerAxisValue = Mathf.MoveTowards(steerAxisValue, target, 5f * Time.deltaTime);
    }
    internal void ResetSteer()
    {
        steerAxisValue = 0.0f;
    }
    internal void SetTorque(float mReducedTorque)
    {
        reducedTorque = mReducedTorque;
    }
    internal void RestartCar()
    {
        SetTorque(1f);
    }
    /// <summary>
    /// The ratio is relative to the health captured in Start.
    /// </summary>
    float CurrentHealthRatio => healthCar / startHealth; 
    public GameObject lightOn;
    public GameObject lightOff;
    public void ActivateAbuse()
    {
        // Repeated calls while the quad is showing neither extend the two-second timer nor replay
        // the sound.
        if(!abuseQuad.activeSelf)
        {
            abuseQuad.SetActive(true);
            Invoke("DeactivateAbuse", 2);
            AudioManager.instance.trafficSound.Play();
        }
    }
    public void DeactivateAbuse()
    {
        abuseQuad.SetActive(false);
    }
}
