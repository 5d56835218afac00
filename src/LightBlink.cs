/*
 * Starts a siren sound when Game.musicMuted allows it, then flashes the red and blue light objects
 * in turn until the coroutine stops.
 */
using UnityEngine;
using System.Collections;

public class LightBlink : MonoBehaviour {

    public GameObject redLight;
    public GameObject blueLight;

    public AudioSource sirenSound;

	// Use this for initialization
	IEnumerator Start () {
        if (sirenSound)
        {
            bool isAudioMute = (Game.musicMuted != 1);
            if (!isAudioMute)
            {
                sirenSound.Play();
            }
        }
        // Each light stays on for 0.1 s, so one red-blue cycle takes 0.2 s, five cycles a second.
        // The loop ends only when the GameObject is deactivated or destroyed.
        while (true)
        {
            redLight.SetActive(true);
            blueLight.SetActive(false);
            yield return new WaitForSeconds(0.1f);

            redLight.SetActive(false);
            blueLight.SetActive(true);
            yield return new WaitForSeconds(0.1f);
        }
        
	}
}
