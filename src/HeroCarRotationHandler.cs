/*
 * A child trigger of the player car. On touching anything not tagged Ground, it halts acceleration
 * while the car is slow and turns the car once on entry.
 */
using UnityEngine;

public class HeroCarRotationHandler : MonoBehaviour {


    VehicleParent vp; 
    // Use this for initialization
    void Start() {
        vp = transform.parent.GetComponent<VehicleParent>();

    }

    void OnTriggerEnter(Collider mCollider) {
        if (!mCollider.gameObject.CompareTag("Ground")) {
			// A squared speed under 50 means below about 7.1 per second.
			if(vp.rb.velocity.sqrMagnitude<50){
				vp.STOP_ACCELERATION = true;
			}
			if (!vp.steerInputManual) {
				// Turns by 180 * deltaTime degrees, for this single frame only.
				vp.rb.transform.Rotate (0, 180 * Time.deltaTime * 1f, 0);
			}
        }

    }

    void OnTriggerStay(Collider mCollider) {
        if (!mCollider.gameObject.CompareTag("Ground")) {
			if(vp.rb.velocity.sqrMagnitude<50){
				vp.STOP_ACCELERATION = true;
			}
        }
    }

    void OnTriggerExit(Collider mCollider) {
        if (!mCollider.gameObject.CompareTag("Ground")) {
			vp.STOP_ACCELERATION = false;
        }

    }
}
