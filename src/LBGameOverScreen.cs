/*
 * Switches a game-over leaderboard between social and global lists, starting on global. It does
 * this by toggling the parent object of the first entry in each array. Back returns to the main
 * menu and restores the environment.
 */
using UnityEngine;

public class LBGameOverScreen : MonoBehaviour 
{
	int startIndex;
	int endIndex;

	public LBEntryStub[] socialEntries;
	public LBEntryStub[] globalEntries;

	void Start () 
	{
		InitList ();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void InitList()
	{
		BtnGlobalClicked ();
	}

	void RefreshList()
	{
	}

	public void DownArrow()
	{
	}

	public void UpArrow()
	{
	}

	public void OnBackButtonPressed()
	{
		ScreenHandlerMainMenu.instance.EnableMainMenuScreen();
		gameObject.SetActive(false);
		StuffHolder.instance.EnableEnvironment();
	}

	public void ButtonSocialClicked()
	{
		// Both arrays need at least one entry, since element 0's parent is the container being
		// shown or hidden.
		socialEntries [0].transform.parent.gameObject.SetActive (true);
		globalEntries [0].transform.parent.gameObject.SetActive (false);
	}

	public void BtnGlobalClicked()
	{
		socialEntries [0].transform.parent.gameObject.SetActive (false);
		globalEntries [0].transform.parent.gameObject.SetActive (true);
	}
}
