/*
 * Sets the spring force of every assigned wheel suspension from a health ratio, using one of five
 * bounceFactor entries.
 */
using UnityEngine;

public class HeroCarWobble : MonoBehaviour {

    public float[] bounceFactor;
    public Suspension[] wheelsToBounce;

    public void DamageWheels(float currentHealth) {
        int tempIndex = GetWobbleIndex(currentHealth);
        for (int i = 0; i < wheelsToBounce.Length; i++) {
            if (wheelsToBounce[i] != null) {
                wheelsToBounce[i].springForce = bounceFactor[tempIndex];
            }
        }
    }

    /// <summary>
    /// The bands exclude their lower bound: 0.85 gives 4, exactly 0.8 gives 3 and 0 gives 0, so
    /// bounceFactor needs five entries.
    /// </summary>
    int GetWobbleIndex(float sliderValue) {
        if (sliderValue > 0.8f) {
            return 4;
        }
        else if (sliderValue > 0.6f) {
            return 3;
        }
        else if (sliderValue > 0.4f) {
            return 2;
        }
        else if (sliderValue > 0.2f) {
            return 1;
        }
        else {
            return 0;
        }
    }
}
