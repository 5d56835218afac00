/*
 * Slides an object horizontally toward a target x offset with eased per-frame motion, or moves it
 * at once while keeping the target in step.
 */
using UnityEngine;

public class MoveAreaHouse : MonoBehaviour {
	public float OffsetX;
	Vector3 targetPosition;
	public bool moveHouse;

	// Use this for initialization
	void Start () {
		targetPosition = transform.position;
		Debug.Log ("MoveAreaHouse" + gameObject.name);
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame covers deltaTime*10 of the remaining gap, so motion slows as it nears the
		// target.
		if (moveHouse)
			transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * 10);
	}

	public void SetOffset(float mValue){
		OffsetX = mValue;
		// The target is taken from the current position, so a call mid-slide adds to where the
		// object is now.
		targetPosition = transform.position;
		targetPosition.x += OffsetX;

		moveHouse = true;
	}

	public void SetPositionX(float setValueX){
		Vector3 temp = transform.position;
		temp.x += setValueX;
		transform.position = temp;
		
		// Matching the target stops Update from pulling the object back.
		targetPosition = transform.position;

	}
}
