/*
 * Rating prompt actions: open the store page and record the choice through Game.SaveRatedGame, 1
 * when rated and 0 for never.
 */
using UnityEngine;

public class RateGameHotfoot : MonoBehaviour {
	public void RateNow(){
		AudioManager.instance.buttonClickSound.Play();
		string url = "https://play.google.com/store/apps/details?id=com.velrinor.hotfoot2";
		
		Application.OpenURL (url);
		
		Game.SaveRatedGame (1);
		
	}
	public static void RateNowStatic(){
		AudioManager.instance.buttonClickSound.Play();
		string url = "https://play.google.com/store/apps/details?id=com.velrinor.hotfoot2";
		
		Application.OpenURL (url);
		
		Game.SaveRatedGame (1);
	}
	/// <summary>
	/// Records nothing, so the saved rating choice stays as it was.
	/// </summary>
	public static void RateLater(){
		
	}
	public void RateNever(){
		Game.SaveRatedGame (0);
	}
}
