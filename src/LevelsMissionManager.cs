using UnityEngine;

/// <summary>
/// Holds the stage and mission being played and the scene name of each stage.
/// </summary>
public class LevelsMissionManager : MonoBehaviour
{
	public static LevelsMissionManager instance;
	// Keeps the stage and mission set here instead of the menu selection.
	public bool DEV_DEBUG_TEST;
	public int currentStage;
	public int currentMission;
	public string[] stages;

	void Awake()
	{
		instance = this;
		if (!DEV_DEBUG_TEST)
		{
			currentMission = Game.selectedMission;
		}
	}

	void OnDestroy()
	{
		instance = null;
	}
}
