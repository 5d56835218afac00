/*
 * Moves this camera from its starting pose to a clicked object and back, driven each frame by
 * Update through the integer camAnimState. SetTarget starts a move only from state 0. State 4
 * slides sideways to the target's x, state 1 closes in on the target, and state 2 rests there.
 * State 3, started by ResetCamera or Escape, returns to the pose recorded in Start. Reaching state
 * 2 or getting back to 0 raises CamAnimationFinished with the house ID and whether the UI should
 * be disabled.
 */
using UnityEngine;

public class CameraAnimate : MonoBehaviour
{
	public delegate void OnCameraAnimationFinish(int houseID, bool disableUI);
	public static event OnCameraAnimationFinish CamAnimationFinished;
	public static CameraAnimate instance;

	private Vector3 targetPos;
	private Quaternion targetRot;
	public int camAnimState;
	private Vector3 initPos;
	private Quaternion initRot;
	private float targetAlpha;
	private int houseSelected;
	public Transform targetObject;

	void Awake ()
	{
		instance = this;
		AdjustAspectRatio();
	}

	// Use this for initialization
	void Start ()
	{
		initPos = transform.position;
		initRot = transform.rotation;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (camAnimState == 4)
		{
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * 20f);
			transform.rotation = Quaternion.Slerp (transform.rotation, targetRot, Time.deltaTime * 1.5f);

			// MoveTowards lands exactly on targetPos, so this test ends the sideways leg. The next
			// goal is 22 units along the target's local negative z.
			if (transform.position == targetPos)
			{
				camAnimState = 1;
				targetPos = targetObject.TransformPoint (0f, 0f, -22f);
				targetRot = Quaternion.identity;
			}
		}

		if (camAnimState == 1 || camAnimState == 3)
		{
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * 20f);
			transform.rotation = Quaternion.Slerp (transform.rotation, targetRot, Time.deltaTime * 1.5f);

			if (transform.position == targetPos)
			{
				// State 1 ends in 2 (parked, so the event gets true), and state 3 ends in 0 (home,
				// so the event gets false).
				camAnimState = camAnimState == 3 ? 0 : 2;

				if (CamAnimationFinished != null)
					CamAnimationFinished(houseSelected, camAnimState == 0 ? false : true);
			}
		}

		if (Input.GetKeyDown (KeyCode.Escape) && camAnimState == 2)
		{
			ResetCamera ();
		}
	}

	internal void SetTarget (Transform mTar, int houseID)
	{
		if (camAnimState == 0)
		{
			targetObject = mTar;
			camAnimState = 4;
			targetPos = transform.position;
			targetPos.x = mTar.position.x;
			targetRot = Quaternion.identity;
			houseSelected = houseID;
			
			AudioManager.instance.buttonClickSound.Play ();
		}
	}

	internal void ResetCamera ()
	{
		targetPos = initPos;
		targetRot = initRot;
		camAnimState = 3;
		targetAlpha = 0;
	}

	void AdjustAspectRatio ()
	{
		float screen_aspect = Camera.main.aspect;
		
		// For example, 16:9 (about 1.78) gets 35, 16:10 (1.6) gets 39, 4:3 (about 1.33) gets 46,
		// and narrower screens get 41.
		if(screen_aspect > 1.7f)
		{
			Camera.main.fieldOfView = 35;
		}
		else if(screen_aspect >= 1.6f)
		{
			Camera.main.fieldOfView = 39;//ar16x10
		}
		else if(screen_aspect >= 1.3f)
		{
			Camera.main.fieldOfView = 46;//ar4x3
		}
		else
		{
			Camera.main.fieldOfView = 41;
		}
	}

	void OnDestroy ()
	{
		instance = null;
	}
}
