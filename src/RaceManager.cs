using Reign;
using UnityEngine;
using UnityEngine.UI;

public class PursuitHealthBarRotation : MonoBehaviour
{

    public Transform canvasRect;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This needs a camera tagged MainCamera, or Camera.main is null.
        canvasRect.LookAt(Camera.main.transform.position);
    }
}
public class pursuitSetOfWayPoints : MonoBehaviour
{

    public VehicleWaypoint[] pointOptions;

    // Use this for initialization
    void Start()
    {



    }

}
