/*
 * Handles a police car's collisions. Scenery hits and hits during game over are ignored. A hit on
 * its front collider picks which way the chase turns, and touching the player shoves the player.
 */
using UnityEngine;

public class DamageReceiverPolice : MonoBehaviour {
    VehicleParent vp; 

    void Awake() {
        vp = gameObject.GetComponent<VehicleParent>();
    }

    void Start() {
    }

    void OnCollisionEnter(Collision mCollision) {
        //Project ( normal, Target Position - current Position)
        if (mCollision.gameObject.CompareTag("Ground") || 
            mCollision.gameObject.gameObject.name.Equals("Terrain") ||
            mCollision.gameObject.gameObject.name.Equals("Quad 2") || 
            mCollision.gameObject.gameObject.name.StartsWith("road") ||
            mCollision.gameObject.gameObject.name.StartsWith("Road")) {
            return;
        }
        if (Game.gameState == GameState.GameOver) {
            return;
        }

        if (mCollision.contacts[0].thisCollider.name.Equals("frontcollider")) {
            // The sign of the cross product's y shows which side of the contact normal the chase
            // target lies on; positive y selects counter-clockwise.
            vp.chaseTurnDirectionClockWise = (Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, vp.targetPointChase - transform.position).y) == 1) ? false : true;
        }

        if (mCollision.gameObject.CompareTag("Player")) {
            Rigidbody mRigidBody = mCollision.gameObject.GetComponent<Rigidbody>();
            if (mRigidBody) {
                Vector3 dir = mCollision.contacts[0].normal;
                dir.y = 0;
                // The push is horizontal and is a tenth of the closing speed, so 20 m/s gives an
                // impulse of 2.
                mRigidBody.AddForce(dir * mCollision.relativeVelocity.magnitude/10, ForceMode.Impulse);
            }
        }
    }
}
