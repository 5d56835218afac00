/*
 * Tracks the player car's health. Hard collisions lower it, and falling off the map sets it to
 * zero. Health drives the HUD slider, the smoke, the wheel wobble and finally an explosion and
 * game over. Start reads the starting health from VelriNorCarSettings when that exists and takes
 * its slider from HudScreen, so HudScreen must exist by then. A collision that passes the early
 * checks switches damage off for damageTimeOut seconds. TurnOnDamage, which is scheduled by name,
 * switches it back on and hides the bar again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DamageReceiver : MonoBehaviour {
    public static DamageReceiver instance;
    VehicleParent vp;
    HeroCarWobble carWobble;
    bool carExploded;
    /// <summary>
    /// damageThreshold is compared with a squared speed. floatDamageFactor turns the square root of
    /// that squared speed into health lost.
    /// </summary>
    [Header("Damage Properties")]
    public int damageThreshold = 180;

    public float floatDamageFactor = 0.1f;


    public bool turnDamageOn;

    public float floatCurrentHealth = 10;
    public float floatMaxHealth = 10;

    [Header("Health UI")]
    public Slider healthBar;
    private RectTransform healthBarRect;
    private CanvasGroup barCanvasGroup;
    public float damageTimeOut = 5; //Time between two damage
    public RectTransform CanvasRect;

    //particle effects	
    [Header("Smoke Particles")]
	public ParticleSystem smoke;
    /// <summary>
    /// Holds the prefab's emission rate so damage can scale it; the smoke starts at zero emission.
    /// </summary>
    float initialSmokeEmission;

    //Damage visability initiator
    [Header("Car Blink")]
	public bool blink;
    public MeshRenderer carBodyMesh;
    public float blinkFactor = 2.0f;

    Transform myTransform;

    void Awake() {
        instance = this;
        vp = gameObject.GetComponent<VehicleParent>();
        carWobble = gameObject.GetComponent<HeroCarWobble>();
        CanvasRect = GameObject.Find("Canvas").GetComponent<RectTransform>();

        turnDamageOn = true;
    }

    void Start() {
        if (VelriNorCarSettings.instance) {
            // carSequenceIndex is 1-based, while velriNorCars is 0-based.
            int mIndex = GameVariables.carSequenceIndex[Game.currentCarIndex] - 1;
            VelriNorCarSettings.VelriNorCarSetting mCarSettingsData = VelriNorCarSettings.instance.velriNorCars[mIndex];
            floatCurrentHealth = mCarSettingsData.currentHealth;
            // The max is set from the same value, so the ratio starts at 1.
            floatMaxHealth = floatCurrentHealth;
        }

        if (smoke) {
            initialSmokeEmission = smoke.emissionRate;
            smoke.startSize = 0.5f;
            smoke.emissionRate = 0;
        }

        healthBar = HudScreen.instance.healthSlider;
        if (healthBar) {
            barCanvasGroup = healthBar.gameObject.GetComponent<CanvasGroup>();
            healthBar.value = HealthDamageRatio;
        }

        myTransform = transform;
    }

    void Update() {
        // 2.23694 converts metres per second to miles per hour, so the bands below are in mph; for
        // example, 30 m/s is about 67 mph and gets 100 particles.
        float mSpeed = vp.velMag * 2.23694f;
		if(smoke){
			if(mSpeed>45){
				smoke.maxParticles = 100;
			}else if(mSpeed>20){
				smoke.maxParticles = 50;
			}else if(mSpeed>10){
				smoke.maxParticles = 30;
			}else {
				smoke.maxParticles = 5;
			}
		}

        if (healthBar) {
            // Eases the bar part of the way toward the ratio each frame instead of jumping.
            healthBar.value = Mathf.Lerp(healthBar.value, HealthDamageRatio, Time.deltaTime * 3);
        }

        // Falling below y = -5 destroys the car; without an explosion effect game over is
        // immediate. carExploded stops the explosion and game over from repeating every frame.
        if (transform.position.y < -5) {
            floatCurrentHealth = 0;
            healthBar.value = 0;
            if (vp.explosionHeroCar && !carExploded) {
                AudioManager.instance.explodeSound.Play();
                vp.explosionHeroCar.Play();
                carExploded = true;
                // The one-second delay lets the explosion play before game over.
                Invoke("invokeGameOver", 1);
            }
            else if (!carExploded) {
                carExploded = true;
                invokeGameOver();
            }
        }
    }

    void OnCollisionEnter(Collision mCollision) {
        if (mCollision.gameObject.CompareTag("Ground")) {
            return;
        }

        if (mCollision.gameObject.CompareTag("Props")) {
            AudioManager.instance.dustbinHitSound.Play();
            AnimateSparks(mCollision);
            return;
        }

        // Ground hits and prop hits have already returned above. Outside Running nothing further
        // happens, not even sparks.
        if (Game.gameState != GameState.Running) {
            return;
        }

        if (turnDamageOn) {
            // Police and pursuit-car hits also start the cooldown and play the hit sound, even
            // though they deal no damage.
            turnDamageOn = false;
            Invoke ("TurnOnDamage", damageTimeOut);

			AudioManager.instance.carHitSound.Play();

			// The largest of three squared speeds is used: relative, own body and other body. For
			// example, relative 100 against own 225 gives 225, which passes 180 and costs
			// sqrt(225) * 0.1 = 1.5.
			float velTakenForDamageCalc = mCollision.relativeVelocity.sqrMagnitude;

			if(velTakenForDamageCalc<mCollision.contacts[0].thisCollider.attachedRigidbody.velocity.sqrMagnitude){
				velTakenForDamageCalc = mCollision.contacts[0].thisCollider.attachedRigidbody.velocity.sqrMagnitude;
			}
			// The other collider may have no rigidbody, so its speed is read only when one exists.
			if(mCollision.contacts[0].otherCollider.attachedRigidbody!=null){
				if (velTakenForDamageCalc < mCollision.contacts [0].otherCollider.attachedRigidbody.velocity.sqrMagnitude) {
					velTakenForDamageCalc = mCollision.contacts [0].otherCollider.attachedRigidbody.velocity.sqrMagnitude;
				}
			}

			// Police and pursuit-car contacts never cost health. Example: the threshold of 180 is about 13.4 m/s;
			// at 20 m/s the damage is sqrt(400) * 0.1 = 2, a fifth of the default 10.
			if (!mCollision.gameObject.CompareTag("PursuitCar") && !mCollision.gameObject.CompareTag("Police") && velTakenForDamageCalc > damageThreshold) {
				float floatDamage = Mathf.Sqrt (velTakenForDamageCalc) * floatDamageFactor;
				floatCurrentHealth -= floatDamage;

				if (carWobble) {
					carWobble.DamageWheels (HealthDamageRatio);
				}

				if (smoke) {
					smoke.startSize += 0.2f;
					// Smoke shows only below 70% health and grows as health falls: ratio 0.5 gives
					// 3.0 times the saved rate, and ratio 0.1 gives 3.4 times.
					smoke.emissionRate = HealthDamageRatio < 0.7f ? initialSmokeEmission *  (3.5f - HealthDamageRatio) : 0;
				}

				if (healthBar) {
					barCanvasGroup.alpha = 1;
				}


			}

            // Also reached by non-damaging hits, so a car already at zero health comes back here.
            if (floatCurrentHealth <= 0) {
                floatCurrentHealth = 0;
                healthBar.value = 0;
                if (vp.explosionHeroCar && !carExploded) {
                    AudioManager.instance.explodeSound.Play();
                    vp.explosionHeroCar.Play();
                    carExploded = true;
                    Invoke("invokeGameOver", 1);
                }

                if (vp.explosionHeroCar == null) {
                    invokeGameOver();
                }
            }

        }
        // Sparks play for every collision that got past the early returns, damaging or not.
        AnimateSparks(mCollision);

    }

    void AnimateSparks(Collision mCollision) {
        // Only relative speeds above 1 spark, and only the first contact is used. The effect faces
        // along the hit direction, with its up axis on the contact normal.
        if (mCollision.relativeVelocity.sqrMagnitude > 1) {
            bool foundOnlyOne = false;
            Vector3 relVel = mCollision.relativeVelocity.normalized;
            // Collision Array change to ContactPoint Array
            ContactPoint[] contacts = mCollision.contacts;
            foreach (ContactPoint contact in contacts) {
                if (vp.sparks && !foundOnlyOne) {
                    vp.sparks.transform.position = contact.point;
                    vp.sparks.transform.rotation = Quaternion.LookRotation(relVel, contact.normal);
                    vp.sparks.Play();
                    if (vp.sparks1) {
                        vp.sparks1.transform.position = contact.point;
                        vp.sparks1.transform.rotation = Quaternion.LookRotation(relVel, contact.normal);
                        vp.sparks1.Play();
                    }
                    foundOnlyOne = true;
                }
            }
        }
    }



    private void invokeGameOver() {
        GameManager.instance.GameOver(true);
        healthBar.gameObject.SetActive(false);
    }

    void TurnOnDamage() {
        // This also stops BlinkCar if it is running.
        StopAllCoroutines();
        turnDamageOn = true;
        blink = false;
        if (barCanvasGroup != null) {
            barCanvasGroup.alpha = 0;
        }
    }

    IEnumerator BlinkCar() {
        while (true) {
            blink = !blink;
            yield return new WaitForSeconds(blinkFactor);
        }
    }

    internal float HealthDamageRatio {
        get {
            // The ratio is 1 at full health and 0 when destroyed; for example, 7 of 10 gives 0.7.
            return floatCurrentHealth / floatMaxHealth;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }
}
