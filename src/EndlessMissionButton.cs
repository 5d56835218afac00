/*
 * Sets a mission button's lock sprite and animation once at start from Game's unlock state. The
 * two endless types each read their own flag: 0 keeps the lock and stops the animation, any
 * positive value hides the lock, and 2 also stops the animation. Any other button unlocks when its
 * parent's 1-based name is within Game.currentUnlockedMap.
 */
using UnityEngine;

public class EndlessMissionButton : MonoBehaviour 
{
	public MissionButtonType btnProperty;
	
	private int areaID;
	
	public GameObject lockSprite;
	// Use this for initialization
	void Start () 
	{
		int areaIndex = int.Parse (transform.parent.name) - 1;
		
		if(btnProperty==MissionButtonType.EndlessChaseA1)
		{
			if (Game.missionChaseUnlocked > 0) {
				lockSprite.SetActive (false);
				if (Game.missionChaseUnlocked == 2) {
					gameObject.GetComponent<Animation> ().Stop ();
				}

			} else {
				gameObject.GetComponent<Animation> ().Stop ();
			}
		}
		else if(btnProperty==MissionButtonType.EndlessPursuitA2)
		{
			if (Game.missionPursuitUnlocked > 0) {
				lockSprite.SetActive (false);
				if (Game.missionPursuitUnlocked == 2) {
					gameObject.GetComponent<Animation> ().Stop ();
				}

			} else {
				gameObject.GetComponent<Animation> ().Stop ();
			}
		}
		else
		{
			if(areaIndex<=Game.currentUnlockedMap)
			{
				lockSprite.SetActive(false);
			}
		}

	}

	public enum MissionButtonType
	{
		EndlessChaseA1,
		EndlessPursuitA2,
		EndlessA3,
	}
}
