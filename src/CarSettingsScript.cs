/*
 * Loads the car prefab chosen by carSequence at Game.currentCarIndex from Resources, spawns one
 * copy, then releases unreferenced assets.
 */
using UnityEngine;

public class CarSettingsScript : MonoBehaviour {

	void Awake() {
		string resourceName = "Car_prefabs/"+GameVariables.carSequence [Game.currentCarIndex];
		GameObject temp = Resources.Load(resourceName) as GameObject;
		Instantiate (temp);
		Resources.UnloadUnusedAssets ();
	}
	// Use this for initialization
	void Start () {
		Resources.UnloadUnusedAssets ();
	}
}
