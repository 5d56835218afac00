/*
 * Holds the main-menu scene objects, spawns the selected garage car into the menu, and shows or
 * hides the menu and houses when CameraAnimate finishes a move. Start reads the current car's
 * settings, sets the global colour and wheel offset, then builds the car. The CamAnimationFinished
 * handler is attached only while this component is enabled.
 */
using UnityEngine;

public class StuffHolder : MonoBehaviour
{
	public static StuffHolder instance;
	public GameObject mainMenuObjects;
	public GameObject houses;
	public Animation houseAnimation;
	public Transform carPosition;
	public GameObject carObject;


	void Awake ()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		houseAnimation["Take 001"].speed = 0.40f;

		int idOfCarSelected = Game.currentCarIndex;
		// The value from carSequenceIndex is treated as one-based when indexing velriNorCars.
		int idInCarList = GameVariables.carSequenceIndex[idOfCarSelected] - 1;
		VelriNorCarSettings.VelriNorCarSetting car = VelriNorCarSettings.instance.velriNorCars[idInCarList];

		GameVariables.gvCarColor = car.carColors[0];
		if (GarageCarProperty.instance)
		{
			GarageCarProperty.instance.LoadCarData(idOfCarSelected,
			                                       Game.LoadCarData(idOfCarSelected));
		}
		
		// car.currentColor is read only after LoadCarData has run, and it replaces the first
		// colour set above.
		GameVariables.gvCarColor = car.carColors[car.currentColor];
		GameVariables.gvWheelOffset = car.alloyWheelOffset; 

		GenerateCarOnScene ();
	}

	void OnDestroy ()
	{
		instance = null;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnEnable ()
	{
		CameraAnimate.CamAnimationFinished += CameraAnimate_CamAnimationFinished;
	}

	void CameraAnimate_CamAnimationFinished (int houseID, bool disableUI)
	{
		// For house 6, arrival (disableUI true) hides the menu and houses and opens the garage
		// screen, and the return shows both. House 5 toggles only the menu objects.
		if (houseID == 6)
		{
			if (disableUI)
			{
				mainMenuObjects.SetActive (false);
				houses.SetActive (false);
				ScreenHandlerMainMenu.instance.EnableGarageScreen ();
			}
			else
			{
				mainMenuObjects.SetActive (true);
				houses.SetActive (true);
			}
		}
		else if (houseID == 5)
		{
			if (disableUI)
			{
				mainMenuObjects.SetActive (false);
			}
			else
			{
				mainMenuObjects.SetActive (true);
			}
		}
	}

	void OnDisable ()
	{
		CameraAnimate.CamAnimationFinished -= CameraAnimate_CamAnimationFinished;
	}

	internal void EnableEnvironment ()
	{
		houses.SetActive (true);
		mainMenuObjects.SetActive (true);
	}

	internal void EnableCarAndEnvironment ()
	{
		houses.SetActive (true);
		mainMenuObjects.SetActive (true);
		GenerateCarOnScene ();
	}

	internal void DisableEnvironment ()
	{
		houses.SetActive (false);
		mainMenuObjects.SetActive (false);
	}

	internal void GenerateCarOnScene ()
	{
		// Any previous car is destroyed and unused assets are unloaded first, so repeated calls
		// keep a single car.
		if (carObject != null)
		{
			Destroy (carObject);
			Resources.UnloadUnusedAssets ();
		}

		// carPosition acts as a hidden placement marker whose local position the new car copies
		// under mainMenuObjects.
		carPosition.gameObject.SetActive (false);
		int carIndex = Game.currentCarIndex;
		string carName = "Garage Cars/N" + GameVariables.carSequence[carIndex];
		GameObject carOb = Resources.Load (carName) as GameObject;
		carObject = Instantiate (carOb);
		carObject.transform.parent = mainMenuObjects.transform;
		carObject.transform.localPosition = carPosition.localPosition;
		carObject.transform.localRotation = Quaternion.Euler (0f, 180-74f, 0f);
		carObject.transform.localScale = Vector3.one * 2;

		// The edits go to sharedMaterial, so the colour and wheel offset reach every renderer
		// using these materials.
		Material mat = carObject.transform.Find ("Car_Body").GetComponent<MeshRenderer> ().sharedMaterial;
		mat.SetColor ("_Color_Temp", GameVariables.gvCarColor);
		mat.SetColor ("_Color", GameVariables.gvCarColor);
		foreach (string wheel in new[] { "Wheel_FL", "Wheel_FR", "Wheel_RR", "Wheel_RL" })
			carObject.transform.Find (wheel).GetComponent<MeshRenderer> ().sharedMaterial.SetTextureOffset ("_MainTex", new Vector2 (GameVariables.gvWheelOffset, 0));
	}
}
