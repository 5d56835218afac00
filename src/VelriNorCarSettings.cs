/*
 * Keeps a single Unity object alive across scene loads, holding per-car unlock, price, gear,
 * paint, health and alloy settings behind a static reference.
 */
using UnityEngine;

public class VelriNorCarSettings : MonoBehaviour
{
		public static VelriNorCarSettings instance;
		public VelriNorCarSetting[] velriNorCars;

	void Awake(){
		// The first instance to wake becomes the shared reference; any later copy destroys its own
		// object, so only one settings list survives.
		if(instance == null){
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Serializable so each car entry can be edited in the inspector.
	/// </summary>
	[System.Serializable]
	public class VelriNorCarSetting
	{
		public string carName = "Car";						//Enter the car name
		public bool Locked;

		[Header ("Economy")]
		public int starToUnlock = 3;
		public int moneyToPurchase = 1000;

		[Header ("Gears")]
		public float startGearRatio;
		public float maxGearRatio;
		public float currentGearRatio;

		[Header ("Paint")]
		public Color[] carColors;
		public Color[] carShine;
		public int currentColor;
		public bool[] carColorLockedStatus;

		[Header ("Health")]
		public float starthealth;
		public float maxhealth;
		public float currentHealth;

		[Header ("Alloys")]
		public bool[] alloyWheelLockedStatus;
		public float alloyWheelOffset;
	}
}
