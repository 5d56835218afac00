/*
 * Reads and writes one car's saved record, a string laid out as "ur", wheel flags, "c", paint
 * flags, then "h" health, "g" gear, "p" paint ID and "w" wheel ID. LoadCarData parses it, or syncs
 * it with the matching car settings entry. Each setter stores one value and at once rewrites the
 * whole record through Game.SaveCarData. LoadCarData must run first, because it sets carID and the
 * flag arrays.
 */
using UnityEngine;
using System.Text;

public class GarageCarProperty : MonoBehaviour {

	public static GarageCarProperty instance;
	/// <summary>
	/// One digit per wheel option; the alloy screen shows the lock icon where the digit is 1.
	/// </summary>
	public int[] wheelsLockedID;
	public int[] paintLockedID;
	public float healthValue;
	public float gearValue;
	public int currentPaintID;
	public float currentWheelID;
	/// <summary>
	/// Key passed to Game.SaveCarData; set only by LoadCarData.
	/// </summary>
	private int carID;

	// Use this for initialization
	void Awake () {
		instance = this;
	}

	internal void LoadCarData(int carIndex, string car)	{

		if(GarageScreenScript.instance)
		{
			// The lock button is disabled up front and enabled again only for records that do not
			// start with 'u'.
			GarageScreenScript.instance.DisableLockButton ();
		}
		carID = carIndex;
		// car must be non-empty; a record not starting with 'u' clears both flag arrays and keeps
		// the current health, gear, paint and wheel values.
		if(car[0] != 'u')	{
			if(GarageScreenScript.instance)
			{
				GarageScreenScript.instance.EnableLockButton ();
			}
			wheelsLockedID = null;
			paintLockedID = null;
			return;
		}

		// IndexOf takes the first match, so each marker letter must appear once, in the order r,
		// c, h, g, p, w.
		int rPos = car.IndexOf ("r");
		int cPos = car.IndexOf ("c");
		int hPos = car.IndexOf ("h");
		int gPos = car.IndexOf ("g");
		int pPos = car.IndexOf ("p");
		int wPos = car.IndexOf ("w");

		// For "ur101c01h100g2p3w0.5" this gives rPos 1 and cPos 5, so rc is 3 and the wheel flags
		// are [1,0,1]; each flag must be a single digit.
		int rc = cPos - rPos - 1;
		wheelsLockedID = new int[rc];

		for(int i = 0; i < rc; i++)
		{
			wheelsLockedID[i] = int.Parse(car[i + rPos + 1].ToString ());
		}

		int ch = hPos - cPos - 1;
		paintLockedID = new int[ch];
		for(int i = 0; i < ch; i++)
		{
			paintLockedID[i] = int.Parse(car[i + cPos + 1].ToString ());
		}
		StringBuilder newCarData = new StringBuilder ();
		// Each loop copies the characters between one marker and the next. In the example, health
		// reads "100", gear "2", paint "3", and the last loop reads "0.5" up to the end of the
		// string.
		while(hPos < gPos - 1)
		{
			newCarData.Append(car[hPos+1].ToString ());
			hPos++;
		}
		// float.Parse uses the current culture, the same one SaveCarData formats with; an empty
		// segment throws FormatException.
		healthValue = float.Parse (newCarData.ToString ());

		newCarData.Length = 0;
		while(gPos < pPos - 1)
		{
			newCarData.Append(car[gPos+1].ToString ());
			gPos++;
		}
		gearValue = float.Parse (newCarData.ToString ());

		newCarData.Length = 0;
		while(pPos < wPos - 1)
		{
			newCarData.Append(car[pPos+1].ToString ());
			pPos++;
		}
		currentPaintID = int.Parse (newCarData.ToString ());
		newCarData.Length = 0;
		while(wPos < car.Length - 1)
		{
			newCarData.Append(car[wPos+1].ToString ());
			wPos++;
		}
		currentWheelID = float.Parse (newCarData.ToString ());

		int carPos = GameVariables.carSequenceIndex[carID] - 1;
		VelriNorCarSettings.VelriNorCarSetting  newCar = VelriNorCarSettings.instance.velriNorCars[carPos];
		// A health of 0 is treated as "no stored values": the car's defaults are taken and saved.
		// Otherwise the loaded values are assigned to the settings entry.
		if(healthValue == 0)
		{
			healthValue = newCar.currentHealth;
			gearValue = newCar.currentGearRatio;
			currentPaintID = newCar.currentColor;
			currentWheelID = newCar.alloyWheelOffset;

			SaveCarData();
		}
		else
		{
			newCar.currentHealth = healthValue ;
			newCar.currentGearRatio = gearValue ;
			newCar.currentColor = currentPaintID ;
			newCar.alloyWheelOffset = currentWheelID ;
		}
	}

	/// <summary>
	/// Needs both flag arrays non-null, so it works only after LoadCarData has parsed a 'u' record.
	/// </summary>
	internal void SaveCarData()
	{
		StringBuilder newCarData = new StringBuilder ();
		newCarData.Append ("ur");
		for(int i = 0;i < wheelsLockedID.Length;i++)
		{
			newCarData.Append(wheelsLockedID[i]);
		}
		newCarData.Append("c");
		for(int i = 0;i < paintLockedID.Length;i++)
		{
			newCarData.Append(paintLockedID[i]);
		}
		newCarData.Append("h" + healthValue);
		newCarData.Append("g" + gearValue);
		newCarData.Append("p" + currentPaintID);
		newCarData.Append("w" + currentWheelID);
		Game.SaveCarData(carID,newCarData.ToString());
		newCarData.Length = 0;
		newCarData = null;
	}

	internal void SetHealthValue (float mHealth) {
		healthValue = mHealth;
		SaveCarData();
	}

	internal void SetGearRatioValue (float mGear) {
		gearValue = mGear;
		SaveCarData();
	}

	internal void SaveCurrentColorValue (int cID) {
		currentPaintID = cID;
		SaveCarData();
	}

	internal void SaveCurrentWheelValue (float wID) {
		currentWheelID = wID;
		SaveCarData();
	}

	void OnDestroy () {
		instance = null;
	}
}
