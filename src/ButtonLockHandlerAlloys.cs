/*
 * Scrolls a list of alloy-wheel buttons by easing a frame's anchored position toward a target
 * height, and shows or hides a lock icon for each wheel. The two arrow buttons step currentIndex
 * within 0 to 6 and shift the target by 75 units per step, hiding whichever arrow has reached its
 * end. Update moves the frame toward that target every frame. RefreshAlloyButtons reads the lock
 * flags from the GarageCarProperty singleton.
 */
using UnityEngine;

public class ButtonLockHandlerAlloys : MonoBehaviour {

	public static ButtonLockHandlerAlloys instance;

	public GameObject[] lockSprite;
	public GameObject leftButton;
	public GameObject rightButton;

	public RectTransform frameTransform;

	int currentIndex;

	/// <summary>
	/// Target position that MoveFrame offsets and Update eases toward.
	/// </summary>
	Vector3 target;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	void Start () {
		if(currentIndex == 0)
		{
			// The target is seeded from the frame's layout position, so later offsets are relative
			// to where the frame starts.
			target = frameTransform.anchoredPosition;
			MoveFrame(0);
			leftButton.gameObject.SetActive(false);
		}
		else if(currentIndex == 6)
		{
			MoveFrame(-375);
			rightButton.gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A factor of Time.deltaTime * 10 at 60 fps is about 0.17, so each frame covers roughly a
		// sixth of the remaining distance.
		if(frameTransform != null)
			frameTransform.anchoredPosition = Vector3.Lerp(frameTransform.anchoredPosition, target, Time.deltaTime * 10);
	}

	internal void RefreshAlloyButtons (int selectedCar) {
		{

			for(int i = 0;i < lockSprite.Length;i++)
			{
				bool activeState = false;
				// A null flag array shows every lock icon; otherwise a 1 shows the icon, and
				// lockSprite must not be longer than wheelsLockedID.
				if(GarageCarProperty.instance.wheelsLockedID == null)
				{
					activeState = true;
				}
				else
				{
					activeState = (GarageCarProperty.instance.wheelsLockedID[i] == 1);
				}
				lockSprite[i].SetActive(activeState);
			}
		}

	}

	public void BtnDownPressed()
	{
		if(currentIndex < 6)
		{
			// Stepping from 0 to 6 adds 6 × 75 = 450 to the target height.
			currentIndex++;
			leftButton.gameObject.SetActive(true);
			MoveFrame(75);
			if(currentIndex == 6)
			{
				rightButton.gameObject.SetActive(false);
			}
		}
	}

	public void BtnUpPressed()
	{
		if(currentIndex > 0)
		{
			currentIndex--;	
			rightButton.gameObject.SetActive(true);
			MoveFrame(-75);
			if(currentIndex == 0)
			{
				leftButton.gameObject.SetActive(false);
			}
		}
	}

	void MoveFrame(float mOffSet)
	{
		target.y += mOffSet ;
	}

	void OnDestroy () {
		instance = null;
	}
}
