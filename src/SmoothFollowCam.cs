/*
 * Each frame eases the camera toward a point height above and distance behind the target in the
 * target's local space, then turns it to face the target either smoothly or at once.
 */
using UnityEngine;

public class SmoothFollowCam : MonoBehaviour {

    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool smoothRotation = true;
    public float rotationDamping = 10.0f;

    void Update()
    {
        Vector3 wantedPosition = target.TransformPoint(0, height, -distance);

        // Lerp clamps at 1, so once deltaTime × damping reaches 1 the camera snaps into place.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);

        if (smoothRotation)
        {
            Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);

            transform.rotation = Quaternion.Slerp(transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
        }
        else transform.LookAt(target, target.up);
    }
}
