using UnityEngine;

public class NewPoliceCarRotationHandler : MonoBehaviour
{
    private PoliceCarController vp;

    // Start is called before the first frame update
    void Start()
    {
        // PoliceCarController is looked up on the parent, so this trigger must sit on a child of
        // the car.
        vp = transform.parent.GetComponent<PoliceCarController>();
    }

    void OnTriggerEnter(Collider mCollider)
    {
        if (mCollider.gameObject.CompareTag("Police"))
        {
            // Another police car sets the turn side from its heading; the obstacle rule below is
            // skipped, and OnTriggerStay stops acceleration.
            vp.chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(vp.transform.forward, mCollider.gameObject.transform.forward).y) < 0 ? true : false;
            vp.hitCounter = 5;
            return;
        }


        // The destination, the player's car, wheel colliders and the hero car never stop
        // acceleration. The player's rearcollider only flags heroCarAvoidBump.
        if (mCollider.gameObject.CompareTag("Destination") || mCollider.gameObject.CompareTag("Player") || mCollider.gameObject.name.Contains("Rim Collider") || mCollider.gameObject.CompareTag("HeroCar"))
        {
            if (mCollider.gameObject.CompareTag("Player") && mCollider.gameObject.name.Equals("rearcollider"))
            {
                vp.heroCarAvoidBump = 10;
            }
            return;
        }

        vp.chaseTurnDirectionClockWise = Mathf.Sign(Vector3.Cross(mCollider.gameObject.transform.position - vp.transform.position, vp.targetPointChase - transform.position).y) == 1 ? false : true;

        vp.STOP_ACCELERATION = true;

    }

    private void OnTriggerStay(Collider mCollider)
    {

        if (mCollider.gameObject.CompareTag("Destination") || mCollider.gameObject.CompareTag("Player") || mCollider.gameObject.name.Contains("Rim Collider") || mCollider.gameObject.CompareTag("HeroCar"))
        {
            if (mCollider.gameObject.CompareTag("Player") && mCollider.gameObject.name.Equals("rearcollider"))
            {
                vp.heroCarAvoidBump = 10;
            }
            return;
        }

        vp.STOP_ACCELERATION = true;
    }


    private void OnTriggerExit(Collider mCollider)
    {
        if (mCollider.gameObject.CompareTag("Player") && mCollider.gameObject.name.Equals("rearcollider"))
        {
            vp.heroCarAvoidBump = 0;
        }

        // Any exit clears the stop. If another obstacle is still inside, the next OnTriggerStay
        // sets it again.
        vp.STOP_ACCELERATION = false;
    }


}
