/*
 * Picks the stage index from Game.selectedStage unless the debug flag is on, then additively loads
 * that stage's scene.
 */
using UnityEngine;

public class StagesLoader : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        if (!LevelsMissionManager.instance.DEV_DEBUG_TEST)
        {
            LevelsMissionManager.instance.currentStage = Game.selectedStage;
        }
        string scene = LevelsMissionManager.instance.stages[LevelsMissionManager.instance.currentStage];
        Application.LoadLevelAdditive(scene);
	}
	
	void Start () {
	    
	}
}
