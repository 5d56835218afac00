/*
 * Drives a car by setting its Rigidbody velocity and yaw each physics step rather than applying
 * wheel forces, and plays the same logic for ordinary police cars and for a pursuit car that
 * steers toward targetPointChase. FixedUpdate ramps acceleration toward targetSpeed, while the
 * hitCounter and startCounter values set by collisions pause that steering for a number of physics
 * steps. OnCollisionEnter picks a turn direction, stops the car or takes damage. A pursuit car
 * that reaches zero health either ends the game or raises resetCar, depending on whether
 * ckPtTriggerPursuit is assigned. Update only spins the wheel meshes.
 */
using UnityEngine.UI;
using UnityEngine;

public class PoliceCarController : MonoBehaviour
{
    [Header("Body Transform")]
    public Transform carBody;
    public CheckpointTrigger ckPtTriggerPursuit;

    /// <summary>
    /// Static, so the count continues across every instance that runs Start, which hands out
    /// hitPosition values in turn.
    /// </summary>
    public static int side = 0;
    public float currentSpeed;
    public float targetSpeed;
    public bool pursuitCar = false;
    /// <summary>
    /// Counted down once per physics step; while above zero a non-pursuit car turns in place as if
    /// STOP_ACCELERATION were set.
    /// </summary>
    public int heroCarAvoidBump = 0;

    private float startHealth;
    public Slider healthSlider;

    [Header("Wheel")]
    public GameObject[] wheel;

    public bool carExploded = false;

    /// <summary>
    /// Stays at 1 by default and is set through SetTorque; contact with a CarStop object ending
    /// also sets it back to 1.
    /// </summary>
    private float reducedTorque = 1.0f;
    private float steerAxisValue = 0.0f;

    public ParticleSystem explosionPursuitCar;
    public float steer = 0.0f;
    private Transform myTransform;
    private Quaternion targetRotation;

    public Rigidbody rb;
    public bool collisionHappened;
    public bool chaseTurnDirectionClockWise;
    public Vector3 targetPointChase = new Vector3(0, 0, 0);
    private float torqueMagnitude = 1;
    private float reducedTorqueFactor = 2;

    [Header("Speed Variables")]
    public float maxSpeed = 15;
    public float accleration = 1.0f;
    public float rotSpeed = 100.0f;
    public float deacclerationFactor = 0.85f;
    public bool playOnStart = true;

    public bool STOP_ACCELERATION = false;
    /// <summary>
    /// Number of physics steps the pursuit car waits before steering toward targetPointChase; it is
    /// set back to 20 while STOP_ACCELERATION is on.
    /// </summary>
    public int startCounter = 20;
    /// <summary>
    /// While above zero, FixedUpdate stops driving the velocity and counts this down instead, so a
    /// collision that sets it to 20 gives the physics engine 20 steps to play out the hit.
    /// </summary>
    public int hitCounter = 0;
    public int hitPosition = 0;
    public bool heroCarNearBy;
    public int pursuitCarSpeedIncreaseCounter = 0;

    [Header("Health")]
    public float healthPursuitCar = 5.0f;

    public Transform target;

    public bool resetCar = false;

    void Awake()
    {
    }
    void Start()
    {
        myTransform = transform;
        targetRotation = Quaternion.identity;
        reducedTorque = 1.0f;
        rb = GetComponent<Rigidbody>();
        targetSpeed = maxSpeed;
        // Cars take 0, 1, 2, 3, 0, ... in the order their Start runs.
        hitPosition = (side++) % 4;

        // Captured once here so CurrentHealthRatio can report the fraction of the starting health
        // that is left.
        startHealth = healthPursuitCar;
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.gameState != GameState.Running)
            return;

        if (!playOnStart)
            return;

        // Spin per frame scales with the speed fraction, e.g. 7.5 of 15 gives 15 degrees.
        float tWheelRotationDelta = (30 * (currentSpeed / maxSpeed));
        float tSteer = steer * (50);

        for (int i = 0; i < wheel.Length; i++)
        {
            // A missing wheel ends the whole loop, so any wheels after it are not turned this
            // frame.
            if (wheel[i] == null)
                return;

            float angle = tWheelRotationDelta + wheel[i].transform.rotation.x;
            while (angle > 360)
            { angle = angle - 360; }
            while (angle < 0)
            { angle = angle + 360; }
            if (i > 1)
                tSteer = 0;
            wheel[i].transform.Rotate(Vector3.right, angle);
        }
    }


    private void FixedUpdate()
    {
        if (Game.gameState != GameState.Running)
            return;

        if (!playOnStart)
            return;

        if (heroCarAvoidBump > 0)
            heroCarAvoidBump--;

        // Non-pursuit cars turn in place here at 720 degrees per second scaled by their speed
        // fraction; pursuit cars handle STOP_ACCELERATION through angularVelocity further down.
        if (STOP_ACCELERATION || heroCarAvoidBump > 0)
        {
            if (!pursuitCar)
            {
                float factor = (currentSpeed / maxSpeed) + 0.01f;
                // The floor keeps a stopped car turning, at 36 degrees per second.
                if (factor < 0.05f)
                    factor = 0.05f;

                if (!chaseTurnDirectionClockWise)
                {
                    transform.Rotate(0f, 180.0f * Time.deltaTime * 4 * factor, 0f);
                }
                else
                {
                    transform.Rotate(0f, -180.0f * Time.deltaTime * 4 * factor, 0f);
                }

            }
        }

        // Speed is read back from the physics body each step, so the acceleration added below
        // changes it only for this step's velocity write.
        currentSpeed = rb.velocity.magnitude;

        float factorV = 1;
        // For non-pursuit cars the squared distance only picks a multiplier: a target more than
        // 200 units away (40000 squared) doubles the speed they aim for.
        if (target)
            factorV = (target.position - (transform.position)).sqrMagnitude;
        if (!pursuitCar)
        {
            if (factorV > 40000)
            {
                factorV = 2f;
            }
            else
            {
                factorV = 1f;
            }
        }

        // Acceleration moves by 0.0005 per step toward the needed sign, and a sign change resets
        // it to zero at once: at -0.3 an accelerating step gives -0.2995, which the clamp turns
        // into 0.
        if (currentSpeed != targetSpeed)
        {
            if ((targetSpeed * factorV) > currentSpeed)
            {
                accleration += 0.0005f;

                if (accleration < 0)
                {
                    accleration = 0;
                }
                else if (accleration > 0.5f)
                {
                    accleration = 0.5f;
                }
            }
            //braking
            else if ((targetSpeed * factorV) < currentSpeed)
            {
                // With the hero car nearby the car brakes ten times faster, and it may reach -5
                // instead of -0.5.
                accleration -= 0.0005f * (heroCarNearBy ? 10 : 1);
                if (accleration > 0)
                {
                    accleration = 0;
                }
                else if (accleration < (-0.5f * (heroCarNearBy ? 10 : 1)))
                {
                    accleration = -0.5f * (heroCarNearBy ? 10 : 1);
                }
            }

            currentSpeed += accleration;
        }
        // Velocity and steering are written only once the post-collision countdown has run out.
        if (hitCounter <= 0)
        {
            if (currentSpeed != (targetSpeed * factorV))
            {
                if (!pursuitCar)
                {
                    rb.angularVelocity = new Vector3(0, 0, 0);
                }
                // Only horizontal motion is replaced; a downward y is kept so the car still falls,
                // and any upward y is removed.
                rb.velocity = new Vector3(transform.forward.normalized.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * currentSpeed);
            }

            if (pursuitCar)
            {
                if (!STOP_ACCELERATION)
                {
                    Vector3 result = targetPointChase - myTransform.position;
                    result.y = 0;
                    Vector3 forward = transform.forward;
                    forward.y = 0;

                    // The countdown runs first, so a freshly started or resumed chase drives
                    // straight for 20 steps before it turns.
                    if (startCounter <= 0)
                    {
                        if (result.normalized != forward.normalized)
                        {
                            // The yaw rate comes from the vertical part of the cross product of
                            // the two flattened directions, so the car turns toward the chase
                            // point, faster the larger the angle, up to 6 per second.
                            rb.angularVelocity = new Vector3(0, Vector3.Cross(result.normalized, forward.normalized).y * -6, 0);
                        }
                        else
                        {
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
                        // Turns in place at 5 times the speed fraction plus 0.1, e.g. 7.5 of 15
                        // gives 3; a dead stop uses 0.4 so the turn still starts.
                        rb.angularVelocity = new Vector3(0, 5 * ((currentSpeed == 0) ? 0.4f : ((currentSpeed / maxSpeed) + 0.1f)), 0);
                    }
                    else
                    {
                        rb.angularVelocity = new Vector3(0, -5 * ((currentSpeed == 0) ? 0.4f : ((currentSpeed / maxSpeed) + 0.1f)), 0);
                    }
                }
            }
            hitCounter = 0;

            if (pursuitCar)
            {
                if (pursuitCarSpeedIncreaseCounter <= 0)
                {
                    pursuitCarSpeedIncreaseCounter = 0;
                }
                else
                {
                    pursuitCarSpeedIncreaseCounter--;
                }
            }
        }
        else
        {
            // While the countdown runs, a pursuit car that is almost stopped is pushed backward at
            // 10 units per second to get clear of the obstacle.
            hitCounter--;
            if (pursuitCar && currentSpeed <= 0.5f)
            {
                if (targetSpeed != 0)
                {
                    rb.velocity = new Vector3(transform.forward.normalized.x * -10, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * -10);
                }
            }

            if (targetSpeed < 0)
            {
                rb.velocity = new Vector3(transform.forward.normalized.x * currentSpeed, rb.velocity.y > 0 ? 0 : rb.velocity.y, transform.forward.normalized.z * currentSpeed);
            }
        }

        // Pitch and roll are removed after each step so collisions can never tip the car over.
        if (transform.eulerAngles.x != 0 || transform.eulerAngles.z != 0)
        {
            {
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            }
        }
    }
    private void OnCollisionEnter(Collision mCollision)
    {
        if (mCollision.gameObject.CompareTag("Destination"))
            return;

        // Ground contacts and contacts with objects named as roads or terrain are not counted as
        // hits.
        if (mCollision.gameObject.CompareTag("Ground") || mCollision.gameObject.gameObject.name.Equals("Terrain") || mCollision.gameObject.gameObject.name.Equals("Quad 2") || mCollision.gameObject.gameObject.name.StartsWith("road") || mCollision.gameObject.gameObject.name.StartsWith("Road"))
        {
            return;
        }
        if (mCollision.contacts[0].thisCollider.name.Equals("frontCollider"))
        {
            // A front hit sets the turn direction from which side of the contact normal the chase
            // point lies on.
            chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal,targetPointChase - transform.position).y) == 1 ? false : true;
        }

        // Any other contact suspends driving for 20 steps; the branches below may change this
        // value.
        hitCounter = 20;
        if (mCollision.gameObject.CompareTag("Player") || mCollision.gameObject.CompareTag("HeroCar"))
        {
            Rigidbody rbCar = mCollision.gameObject.GetComponent<Rigidbody>();

            // Non-pursuit cars that hit the player stop dead and wait out the 20 steps.
            if (rbCar && !pursuitCar)
            {
                Vector3 normal = mCollision.contacts[0].normal;

                normal.y = 0;
                hitCounter = 20;
                accleration = 0;
                rb.velocity = new Vector3(0, 0, 0);
            }
            else
            {
                // Pursuit cars lose one health per hit and resume driving at once, with
                // targetSpeed raised to 1.5 times maxSpeed.
                healthPursuitCar -= 1;
                hitCounter = 0;
                pursuitCarSpeedIncreaseCounter = 100;
                targetSpeed = maxSpeed * 1.5f;

                if (healthPursuitCar <= 0)
                {
                    // Without a checkpoint the pursuit car's death ends the game, 0.5 seconds
                    // after the explosion or at once if there is no explosion effect; carExploded
                    // stops a second hit from exploding again.
                    if (ckPtTriggerPursuit == null)
                    {
                        healthPursuitCar = 0;

                        if (explosionPursuitCar == null)
                            invokeGameOver();

                        if (explosionPursuitCar && !carExploded)
                        {
                            AudioManager.instance.explodeSound.Play();
                            explosionPursuitCar.Play();
                            carExploded = true;
                            // Invoke finds the method by its name string, so renaming
                            // invokeGameOver or invokeResetCar breaks these delayed calls without
                            // a compile error.
                            Invoke("invokeGameOver", 0.5f);
                        }
                        return;
                    }

                    if (explosionPursuitCar && !carExploded)
                    {
                        AudioManager.instance.explodeSound.Play();
                        explosionPursuitCar.Play();
                        carExploded = true;
                        Invoke("invokeResetCar", 0.5f);
                    }

                    if (explosionPursuitCar == null)
                        invokeResetCar();
                }

                if (healthSlider)
                {
                    // With a starting health of 5, two hits leave 3 and show 0.6.
                    healthSlider.value = CurrentHealthRatio;
                }
            }
        }
        if (mCollision.gameObject.CompareTag("Police"))
        {
            // Police-on-police hits turn the car according to which way the other car faces, and
            // pause driving for 5 steps.
            chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(transform.forward, mCollision.gameObject.transform.forward).y) <= 0 ? true : false;

            hitCounter = 5;

            if (mCollision.contacts[0].thisCollider.name.Equals("frontCollider"))
            {
                Rigidbody policeRb = mCollision.rigidbody;
                // A front hit stops both cars and extends the pause to 25 steps.
                rb.velocity = policeRb.velocity = new Vector3(0, 0, 0);
                hitCounter = 25;
            }
        }
    }

    void invokeResetCar()
    {
        resetCar = true;
    }

    void invokeGameOver()
    {
        GameManager.instance.GameOver(false);
    }
    private void OnCollisionExit(Collision mCollision)
    {
        if (mCollision.gameObject.CompareTag("Destination"))
            return;
        if (mCollision.gameObject.CompareTag("Ground") || mCollision.gameObject.gameObject.name.Equals("Terrain") || mCollision.gameObject.gameObject.name.Equals("Quad 2") || mCollision.gameObject.gameObject.name.StartsWith("road") || mCollision.gameObject.gameObject.name.StartsWith("Road"))
        {
            return;
        }
        // After game over, contacts that end are ignored.
        if (Game.gameState == GameState.GameOver)
            return;

        if (mCollision.gameObject.CompareTag("CarStop"))
        {
            reducedTorque = 1;
        }
    }

    internal void UpdateAxisSteer(int target)
    {
        // Eases the value toward the target at 5 units per second instead of jumping to it.
        steerAxisValue = Mathf.MoveTowards(steerAxisValue, target, 5.0f * Time.deltaTime);
    }

    internal void ResetSteer()
    {
        steerAxisValue = 0f;
    }

    internal void SetTorque(float mReducedTorque)
    {
        reducedTorque = mReducedTorque;
    }

    internal void RestartCar()
    {
        SetTorque(1.0f);
    }

    /// <summary>
    /// Health left as a fraction of the value captured in Start.
    /// </summary>
    float CurrentHealthRatio
    {
        get
        { return healthPursuitCar / startHealth; }

    }

    void DeactivateSlider()
    {

    }
}
