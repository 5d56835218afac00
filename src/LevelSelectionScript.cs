/*
 * Drives a three-position level picker. The right and left buttons change currentMission between 0
 * and 2 and shift a board holder's target by 850 units per step, and Update eases the board toward
 * that target each frame. Awake places the board at its starting position at once and hides the
 * main menu, so the screen opens already aligned. The arrow buttons are shown or hidden so neither
 * can step past the ends, and the static instance lets the main menu screen handler route Escape
 * presses here.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour {
    public static LevelSelectionScript instance;

    public int currentMission;
	public Button rightBtn;
	public Button leftBtn;
	public Transform areaBoardHolder;
	/// <summary>
	/// Starts as the zero vector and only its x changes, so it equals the sum of all MoveHouse
	/// offsets; for example, mission 2 gives x = -1700.
	/// </summary>
	private Vector3 target;

	[Header("Color Schemes")]
	public Color lockedLevelColor;
	public Color currentLevelColor;
	public Color unlockedLevelColor;
	
	private void Awake()
    {
        instance = this;

		// Offsets here are applied to the zero target, so the board's resting x for mission m is
		// -850 × m.
		if (currentMission==0)
		{
			leftBtn.gameObject.SetActive(false);
		}
		else if (currentMission==1)
		{
			MoveHouse(-850);
		}
		else
		{
			MoveHouse(-1700);
			rightBtn.gameObject.SetActive(false);
		}

		// Snaps straight to the target, so opening the screen does not show a slide from the
		// board's previous position.
		areaBoardHolder.localPosition = target;

		ScreenHandlerMainMenu.instance.mainMenuScreen.SetActive(false);
	}

	
	// Update is called once per frame
	void Update ()
    {
		if (areaBoardHolder!=null)
		{
			// Each frame moves the board a 10 × deltaTime fraction of the remaining distance, so
			// the slide slows as it nears the target instead of moving at a fixed speed.
			areaBoardHolder.localPosition = Vector3.Lerp(areaBoardHolder.localPosition, target, (Time.deltaTime * 10));
		}
	}

    //BUTTONS PRESSED CALLS
    public void BtnSettingScreen()
    {

    }
    public void BtnGarageScreen()
    {
        ScreenHandlerMainMenu.instance.EnableGarageScreen();

        this.gameObject.SetActive(false);

		AudioManager.instance.buttonClickSound.Play();
	}
    public void BtnLeaderboardScreen()
    {
        Debug.Log("leader board");

		AudioManager.instance.buttonClickSound.Play();
	}
    public void BtnPlayGame()
    {
        ScreenHandlerMainMenu.instance.EnableLoadingScreen();
        Application.LoadLevel("Gameplay");
		AudioManager.instance.buttonClickSound.Play();
		//for potential scene memory leak problems
		Resources.UnloadUnusedAssets();
	}
    public void OnBackButtonPressed()
    {
        ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
        StuffHolder.instance.mainMenuObjects.SetActive(true);
        CameraAnimate.instance.ResetCamera();
        this.gameObject.SetActive(false);
		AudioManager.instance.buttonClickSound.Play();
	}

	public void RightBtn()
	{
		// Stepping to mission 2 hides the right button, so this bound is normally reached only
		// through the guard itself.
		if (currentMission < 2)
		{
			currentMission += 1;

			leftBtn.gameObject.SetActive(true);

			MoveHouse(-850);

			if (currentMission == 2)
			{
				rightBtn.gameObject.SetActive(false);
			}

			AudioManager.instance.buttonClickSound.Play();
		}
	}

	public void LeftBtn()
	{
		if (currentMission > 0)
		{
			currentMission -= 1;

			rightBtn.gameObject.SetActive(true);
			MoveHouse(850);

			if (currentMission == 0)
			{
				leftBtn.gameObject.SetActive(false);
			}
			AudioManager.instance.buttonClickSound.Play();
		}
	}

	private void MoveHouse(float mOffSet)
	{
		target.x += mOffSet;
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
