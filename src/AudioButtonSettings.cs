/*
 * Mutes or unmutes every AudioSource on objects tagged sound or music, and keeps both on/off
 * choices in PlayerPrefs. Awake loads the saved values and applies them. Through the static
 * instance, ToggleSound and ToggleMusic flip a flag, reapply it and save it.
 */
using UnityEngine;

public class AudioButtonSettings : MonoBehaviour
{
	
	public GameObject soundButton,musicButton;
	public GUIText soundLabel,musicLabel;
	private bool isSoundOff;
	private bool isMusicOff;
	
	public static AudioButtonSettings instance;
	
	void Awake()
	{
		instance=this;
		// A stored 0 means off, and a missing key defaults to 1, so audio starts on.
		isSoundOff=PlayerPrefs.GetInt("soundMute",1)==0;
		isMusicOff=PlayerPrefs.GetInt("musicMute",1)==0;
		
		CheckSound();
		CheckMusic();
	}
	
	void CheckSound()
	{
		GameObject[] list = GameObject.FindGameObjectsWithTag("sound");
		
		// Only objects with the tag at call time are changed; objects made later keep their own
		// mute state until the next check.
		for (int i = 0; i < list.Length; i++)
		{
			list[i].GetComponent<AudioSource>().mute = isSoundOff;
		}
		if(soundLabel)
		{
			soundLabel.text = isSoundOff ? "Off" : "On";
		}
		if(soundButton){
			Debug.Log("Toggle Sound");
		}
	}
	
	void CheckMusic()
	{
		GameObject[] list = GameObject.FindGameObjectsWithTag("music");
		
		for (int i = 0; i < list.Length; i++)
		{
			list[i].GetComponent<AudioSource>().mute = isMusicOff;
		}
		if(musicLabel)
		{
			musicLabel.text = isMusicOff ? "Off" : "On";
		}
		if(musicButton){
			Debug.Log("Toggle Music");
		}
	}
	
	internal void ToggleSound()
	{
		isSoundOff = !isSoundOff;
		CheckSound();
		
	
		PlayerPrefs.SetInt("soundMute",isSoundOff?0:1);
	}
	
	internal void ToggleMusic()
	{
		isMusicOff = !isMusicOff;
		CheckMusic();
		PlayerPrefs.SetInt("musicMute",isMusicOff?0:1);
	}
	
	void OnDestroy()
	{
		instance=null;
	}
}
