/*
 * Handles a click on a scene object according to houseType. Types 5 and 6 fly the camera to this
 * object, and 2 runs clickEvent. Type 3 runs clickEvent only when map and mission are both 0, and
 * otherwise flies to the sibling BTN_Levels as house 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseBtnClick : MonoBehaviour
{
	public Button.ButtonClickedEvent clickEvent;
	public int houseType = -1;
	// Use this for initialization

	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnMouseUp ()
	{
		// Clicks are ignored while the quit screen is showing.
		if (ScreenHandlerMainMenu.instance.quitGameScreen.activeSelf)
		{
			return;
		}

		if (houseType == 5 || houseType == 6)
		{
			CameraAnimate.instance.SetTarget(transform, houseType);
			AudioManager.instance.cameraWooshSound.Play ();
		}
		else if (houseType == 2)
		{
			clickEvent.Invoke ();
		}
		else if (houseType == 3)
		{
			if ((Game.currentUnlockedMap == 0) && (Game.currentUnlockedMission == 0))
			{
				clickEvent.Invoke ();
			}
			else
			{
				CameraAnimate.instance.SetTarget (transform.parent.Find ("BTN_Levels"), 5);
				AudioManager.instance.cameraWooshSound.Play ();
			}
		}
	}
}
