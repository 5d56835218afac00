/*
 * Reveals a given number of star objects one after another, each with a scale pop and a sound.
 * DeactivateStars hides all of them and the container.
 */
using UnityEngine;
using System.Collections;

public class StarsComponentHandler : MonoBehaviour {

	public GameObject[] stars;

	// Use this for initialization
	void Start () {

	}

	internal void UpdateStars(int count)
	{
		this.gameObject.SetActive(true);
		// The object is activated first because a coroutine cannot start on an inactive object.
		StartCoroutine (EnableStarsDelayed (count));
	}

	internal void DeactivateStars ()
	{
		for(int i = 0;i < stars.Length;i++)
		{
			stars[i].SetActive(false);
		}

		this.gameObject.SetActive(false);
	}

	IEnumerator EnableStarsDelayed (int count)
	{
		this.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.7f);
		// count must not exceed stars.Length; a count of 3 shows stars at 0.7, 1.05 and 1.4 s,
		// each scaling down from 40 times its size over 0.3 s.
		for (int i = 0; i < count; i++) {
			stars [i].SetActive (true);
			iTween.ScaleFrom (stars [i].gameObject, Vector3.one * 40, 0.3f);
			AudioManager.instance.starSound.Play ();
			yield return new WaitForSeconds (0.35f);
		}
	}
}
