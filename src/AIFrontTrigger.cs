using UnityEngine;

public class AIFrontTrigger : MonoBehaviour {

    private FakeCarControlScriptVelocityBased vp;

    void Awake()
    {
        vp = transform.parent.GetComponent<FakeCarControlScriptVelocityBased>();
    }

    void OnTriggerEnter(Collider mCollider)
    {
        // Ground and other triggers are ignored so only solid obstacles stop the car.
        if (mCollider.gameObject.CompareTag("Ground") || mCollider.isTrigger)
        {
            return;
        }
        else
        {
            // These names are colliders of the player car, so touching them switches the chasing
            // car into abuse behaviour.
            if (mCollider.gameObject.name.Equals("frontcollider") || mCollider.gameObject.name.Equals("rearcollider") || mCollider.gameObject.name.Equals("midcollider"))
            {
                vp.ActivateAbuse();
            }

            #region Handle Object Collision
            // Both vectors are flattened to the ground plane so only horizontal angle decides the
            // turn direction.
            Vector3 toObstacle = mCollider.gameObject.transform.position - vp.transform.position;
            toObstacle.y = 0f;

            // target point is where car decides to go for
            Vector3 toTargetPoint = vp.targetPointChase - vp.transform.position;
            toTargetPoint.y = 0f;

            // recalculate direction to steer to only if the car has hit the object and some distance has moved away from that object
            if (vp.hitCounter <= 0 && !vp.STOP_ACCELERATION)
            {
                // calculate direction to counter clock wise / clockwise 
                // if the sign of the cross product is positive it turns counter clockwise
                vp.chaseTurnDirectionClockWise = !(Mathf.Sign(Vector3.Cross(toObstacle.normalized, toTargetPoint.normalized).y) == 1f);
            }

            vp.STOP_ACCELERATION = true;
            #endregion
        }
    }

    void OnTriggerExit(Collider mCollider)
    {
        if (mCollider.gameObject.CompareTag("Ground") || mCollider.isTrigger)
        {
            return;
        }

        // Any solid collider leaving releases the stop, even if another is still inside.
        vp.STOP_ACCELERATION = false;
    }
}
