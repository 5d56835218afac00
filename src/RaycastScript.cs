/*
 * Keeps one static instance that stores a world target offset from a chosen transform plus
 * animation flags; nothing here moves the object.
 */
using UnityEngine;

public class RaycastScript : MonoBehaviour
{
	public static RaycastScript instance;
	public float speed = 10;
	public Vector3	targetPos;
	public bool canAnimate;
	Vector3 startPos;
	public bool destinationReached;
	internal int houseSelected;
	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}
	void Start ()
	{
		startPos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	public void TargetPosition(Transform mTarget){
		canAnimate = true;
		// TransformPoint turns the local offset (25, 2.5, 0) into world space, following the
		// target's position, rotation and scale.
		targetPos = mTarget.TransformPoint( 25,2.5f,0);
		destinationReached = false;
	}
	void OnDestroy(){
		instance = null;
	}
}
