/*
 * Handles a police car's physical collisions. Ground, terrain and road hits are ignored, as is any
 * hit after game over. When the car's front collider hits something, the code picks which way it
 * turns. A hit on the player or hero car pushes that car away and throws this police car back.
 */
using UnityEngine;

public class NewDamageReceiverPolice : MonoBehaviour
{
    private PoliceCarController vp;

    void Awake()
    {
        vp = gameObject.GetComponent<PoliceCarController>();
    }



    void Start()
    {
    }



    void OnCollisionEnter(Collision mCollision)
    {
        if (mCollision.gameObject.CompareTag("Ground") || mCollision.gameObject.gameObject.name.Equals("Terrain") || mCollision.gameObject.gameObject.name.Equals("Quad 2") || mCollision.gameObject.gameObject.name.StartsWith("road") || mCollision.gameObject.gameObject.name.StartsWith("Road"))
        {
            return;
        }

        if (Game.gameState == GameState.GameOver)
            return;

        // Only a contact made by this car's collider named "frontcollider" changes the turn
        // direction.
        if (mCollision.contacts[0].thisCollider.name.Equals("frontcollider"))
        {
            // Mathf.Sign returns 1 for zero, so a cross-product y of zero or more gives a
            // counter-clockwise turn.
            if (Mathf.Sign(Vector3.Cross(mCollision.contacts[0].normal, vp.targetPointChase - vp.transform.position).y) == 1)
            {
                vp.chaseTurnDirectionClockWise = false;
            }
            else
            {
                vp.chaseTurnDirectionClockWise = true;
            }

        }

        vp.hitCounter = 10;

        if (mCollision.gameObject.CompareTag("Player") || mCollision.gameObject.CompareTag("HeroCar"))
        {
            Rigidbody victimPlayer = mCollision.gameObject.GetComponent<Rigidbody>();
            if (victimPlayer)
            {
                Vector3 pushDir = mCollision.contacts[0].normal;
                pushDir.y = 0;
                // The impulse grows with impact speed. For example, a relative speed of 50 pushes
                // with 0.5 times the flattened normal.
                victimPlayer.AddForce(pushDir * mCollision.relativeVelocity.magnitude / 100, ForceMode.Impulse);
                vp.hitCounter = 10;
                vp.rb.velocity = mCollision.contacts[0].normal * -200;
            }
        }
    }

}
