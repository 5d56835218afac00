/*
 * Keeps the parent vehicle's STOP_ACCELERATION flag set while this trigger overlaps anything other
 * than destination, player, rim or ground colliders, and clears it on exit.
 */
using UnityEngine;

public class PoliceCarRotationHandler : MonoBehaviour {

    private VehicleParent vp;
	// Use this for initialization
	void Start () {
        vp = transform.parent.GetComponent<VehicleParent>();
	}

    private void OnTriggerEnter(Collider mCollider)
    {
        if (mCollider.gameObject.CompareTag("Destination") || mCollider.gameObject.CompareTag ("Player") || mCollider.gameObject.name.Contains("Rim Collider") || mCollider.gameObject.CompareTag ("Ground")) {
            return;
        }
        vp.STOP_ACCELERATION = true;
    }

    private void OnTriggerStay(Collider mCollider)
    {
        // The same colliders as in enter, Ground among them, never set the stop.
        if ( ( !mCollider.gameObject.CompareTag("Destination") && !mCollider.gameObject.CompareTag("Player") && !mCollider.gameObject.name.Contains("Rim Collider") ) && !mCollider.gameObject.CompareTag ("Ground")) {
            vp.STOP_ACCELERATION = true;
        }
    }

    private void OnTriggerExit(Collider mCollider)
    {
        // Any exit, even from a filtered collider, clears the flag now and again one second later.
        // If an obstacle still overlaps, OnTriggerStay sets the flag back on the next physics
        // step.
        if (!IsInvoking("DeactivateManualTurning")) {
            Invoke("DeactivateManualTurning", 1f);
        }
        vp.STOP_ACCELERATION = false;
    }

    private void DeactivateManualTurning()
    {
        vp.STOP_ACCELERATION = false;
    }
}
