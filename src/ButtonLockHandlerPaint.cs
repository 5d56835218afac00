/*
 * Shows the lock icons for paint options from GarageCarProperty's paint flags and tints each paint
 * swatch with the selected car's colors. The car is found through GameVariables.carSequenceIndex
 * and the car settings list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLockHandlerPaint : MonoBehaviour {

	public static ButtonLockHandlerPaint instance;

	public GameObject[] lockSprite;

	public Image[] paintImages;
	// Use this for initialization
	void Awake () {
		instance = this;
	}

	internal void RefreshPaintButtons (int selectedCar) {
		{

		for(int i = 0;i < lockSprite.Length;i++)
		{
			bool activeState = false;
			// A null array shows every lock icon; otherwise a flag of 1 shows it.
			if(GarageCarProperty.instance.paintLockedID == null)
			{
				activeState = true;
			}
			else
			{
				activeState = (GarageCarProperty.instance.paintLockedID[i] == 1);
			}
			lockSprite[i].SetActive(activeState);
		}
		for(int i = 0;i < paintImages.Length;i++)
		{
			// carSequenceIndex holds 1-based positions, so a value of 3 selects velriNorCars[2];
			// carColors needs at least paintImages.Length entries.
			int carIndex = GameVariables.carSequenceIndex[selectedCar]-1;
			paintImages[i].color = VelriNorCarSettings.instance.velriNorCars[carIndex].carColors[i];
		}
		}

	}

	void OnDestroy () {
		instance = null;
	}
}
