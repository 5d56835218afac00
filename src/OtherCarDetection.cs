/*
 * Acts as a box trigger placed ahead of an AI car that halts the car at objects tagged CarStop.
 * Entering one turns off FollowAI and BasicInput and applies full brake and e-brake with no
 * throttle or steer. Leaving it destroys the stop object and re-enables FollowAI three seconds
 * later.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]

public class OtherCarDetection : MonoBehaviour
{
    private VehicleParent vp;
    private FollowAI parentFollowAI;
    private BasicInput basicInput;

    void Awake()
    {
        // Replaces any position set in the editor with one five units ahead in the parent's local
        // space.
        transform.localPosition = new Vector3(0f, 0.2f, 5f);

        vp = transform.parent.GetComponent<VehicleParent>();
        parentFollowAI = transform.parent.GetComponent<FollowAI>();
        basicInput = transform.parent.GetComponent<BasicInput>();
    }

    // Use this for initialization
    void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    // object in front of ai car
    void OnTriggerEnter(Collider mCollider)
    {
        // car stop, tutorial task
        if (mCollider.gameObject.CompareTag("CarStop"))
        {
            parentFollowAI.enabled = false;
            basicInput.enabled = false;

            vp.SetAccel(0f);
            vp.SetBrake(1f);
            vp.SetSteer(0f);
            vp.SetEbrake(1f);
        }
    }

    void OnTriggerExit(Collider mCollider)
    {
        if (mCollider.gameObject.CompareTag("CarStop"))
        {
            Destroy(mCollider.gameObject);
            Invoke("EnableInputComponents", 3f);
        }
    }

    void EnableInputComponents()
    {
        parentFollowAI.enabled = true;
        basicInput.enabled = false;
    }
}
