/*
 * Holds a set of traffic cars still until an object named FrontDetection enters this trigger, then
 * starts them all and removes itself, so the trigger fires only once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrafficTriggerController : MonoBehaviour {

    public FakeCarControlScriptVelocityBased[] trafficCars;

    void Start()
    {
        // ExecuteInEditMode makes this setup run in the editor as well, and only a BoxCollider
        // added here is made a trigger.
        gameObject.layer = 14;
        gameObject.name = GetType().ToString();
        if (gameObject.GetComponent<BoxCollider>() == null)
        {
            gameObject.AddComponent<BoxCollider>();
            gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }

        for (int i = 0; i < trafficCars.Length; i++)
        {
            if (trafficCars[i] != null)
                trafficCars[i].playOnStart = false;
        }
    }
    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;

        Gizmos.DrawWireCube(transform.position, transform.localScale);
    }

    void OnTriggerEnter(Collider mCollider)
    {
        if (mCollider.gameObject.name.Equals("FrontDetection"))
        {
            for (int i = 0; i < trafficCars.Length; i++)
            {
                if (trafficCars[i] != null)
                    trafficCars[i].playOnStart = true;
            }

            // The trigger is destroyed once used.
            Destroy(gameObject);
        }
    }
}
