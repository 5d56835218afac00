/*
 * Counts a near miss when a CarBody collider enters this trigger heading within about 14 degrees
 * of parallel or antiparallel.
 */
using UnityEngine;

public class NearMissScript : MonoBehaviour {
    public NearMissUIScript nearHitMiss;

    void OnTriggerEnter(Collider mCollider) {
        if (mCollider.gameObject.CompareTag("CarBody") && nearHitMiss) {
            float mDotProduct = Mathf.Abs(Vector3.Dot(transform.forward, mCollider.gameObject.transform.forward));
            if (mDotProduct > 0.97f) {
                HeroCarProperty.instance.StartCombo();
            }
        }
    }

}
